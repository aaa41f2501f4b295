/*
 * Two reminder kinds; DisableReminder in IFoodAndDiningServices takes one as an argument.
 */
namespace jalvoVan.FoodAndEntertainment.Models
{
    public enum ReminderType
    {
        LunchReminder,
        RestaurantPreferenceReminder
    }
}
