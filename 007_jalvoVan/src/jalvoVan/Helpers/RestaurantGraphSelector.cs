/*
 * Returns a single RestaurantCell template, built once in the constructor, for every item in the
 * list.
 */
using Xamarin.Forms;

namespace jalvoVan.Helpers
{
    public class RestaurantGraphSelector : DataTemplateSelector
    {
        private readonly DataTemplate restaurantGraphCell;

        public RestaurantGraphSelector()
        {
            restaurantGraphCell = new DataTemplate(typeof(Views.Cells.GraphCells.RestaurantCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The container's binding context is stamped onto the shared template before returning
            // it, replacing any earlier value.
            restaurantGraphCell.SetValue(Core.Helpers.BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
            return restaurantGraphCell;
        }
    }
}
