namespace jalvoVan.ParkAndRide.Models.DeskControl
{
    /// <summary>
    /// What a desk (EWC) change sets: the A/C temperature, the light level or the light colour.
    /// </summary>
    public enum EwcType
    {
        Temperature,
        LightLevel,
        LightColor
    }
}
