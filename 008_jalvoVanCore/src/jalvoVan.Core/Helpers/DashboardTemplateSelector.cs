/*
 * Returns one dashboard cell template for every item, whatever the item or container; the template
 * is created once in the constructor.
 */
using jalvoVan.Core.Views.Cells;
using Xamarin.Forms;

namespace jalvoVan.Core.Helpers
{
    public class DashboardTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate dashboardViewCell;

        public DashboardTemplateSelector()
        {
            this.dashboardViewCell = new DataTemplate(typeof(DashboardViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return dashboardViewCell;
        }

    }
}
