/*
 * Plain row model for a preference list, with a shimmer flag and category, type, status and
 * preference ids. None of its setters raise change notification.
 */
namespace jalvoVan.FoodAndEntertainment.Models
{
    public class GroupPreferencesDetails
    {
        public bool ShowShimmer { get; set; }

        public string FoodCategoryName { get; set; }

        public string FoodCategoryDesc { get; set; }

        public string FoodCategoryId { get; set; }

        public string FoodTypeId { get; set; }

        public string FoodStatus { get; set; }

        public string FoodPrefId { get; set; }
    }
}
