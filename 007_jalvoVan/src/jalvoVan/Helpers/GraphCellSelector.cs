/*
 * Returns one shared ProgressBarCell template for every item, whatever the item is.
 */
using Xamarin.Forms;

namespace jalvoVan.Helpers
{
    public class GraphCellSelector : DataTemplateSelector
    {
        private readonly DataTemplate progressBarCell;

        public GraphCellSelector()
        {
            progressBarCell = new DataTemplate(typeof(Views.Cells.GraphCells.ProgressBarCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)

        {
            // The value is rewritten on each call, so the shared template holds the binding
            // context of whichever container asked last.
            progressBarCell.SetValue(Core.Helpers.BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
            return progressBarCell;
        }
    }
}
