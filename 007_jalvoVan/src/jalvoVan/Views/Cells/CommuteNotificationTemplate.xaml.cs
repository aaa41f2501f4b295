/*
 * Code-behind for a cell template whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommuteNotificationTemplate : global::jalvoVan.Core.Helpers.BaseTemplateCell
    {
        public CommuteNotificationTemplate()
        {
            // Loads the markup's elements; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
