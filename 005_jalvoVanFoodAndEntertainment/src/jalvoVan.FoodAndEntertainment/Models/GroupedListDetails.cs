/*
 * Observable collection of preference rows that also carries a group name and a shimmer flag.
 */
using System.Collections.ObjectModel;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class GroupedListDetails : ObservableCollection<GroupPreferencesDetails>
    {
        public bool ShowShimmer { get; set; }

        public string GroupName { get; set; }
    }
}
