namespace jalvoVan.Models
{
    /// <summary>
    /// enum containing values for dynamic templates
    /// </summary>
    public enum NotificationMapKey
    {
        /// <summary>
        /// Implicit values run from 0 to 7, with Chat as 7.
        /// </summary>
        MessageBoard = 0,
        WorkplaceServices,
        FoodAndDining,
        TransportationOptions,
        Carpool,
        MyCar,
        ServiceRequests,
        Chat
    }
}
