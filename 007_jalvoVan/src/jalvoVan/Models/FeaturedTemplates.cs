/*
 * Names the card templates a feed can show; values count up from zero in declaration order.
 */
namespace jalvoVan.Models
{
    /// <summary>
    /// enum containing values for dynamic most viewed templates
    /// </summary>
    public enum FeaturedTemplates
    {
        /// <summary>
        /// Only this member has an explicit value, so each later name is one more: TrafficTemplate
        /// is 22, and inserting a member renumbers every name after it.
        /// </summary>
        BarChartTemplate = 0,
        WelcomeVTemplate,
        WelcomeHomeTemplate,
        WayPTK1Template,
        CarpoolHomeTemplate,
        CarTemplate,
        CarTemplateNotParked,
        CarTemplateNotRegistered,
        FoodTemplate,
        AppointmentTemplate,
        LiveChartTemplate,
        CommuteNotificationTemplate,
        SubTextSingleActionTemplate,
        TextSingleAction,
        TextDoubleActionTemplate,
        LockerTemplate,
        LockerAvilabilityTemplate,
        SpecialOfferTemplate,
        RestaurentChoiceActionTemplate,
        TextSliderTemplate,
        NoPostMessageBoardTemplate,
        SpecialFoodForToday,
        TrafficTemplate
    }
}
