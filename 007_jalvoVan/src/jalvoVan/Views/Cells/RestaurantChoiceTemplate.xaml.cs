/*
 * A list cell template compiled from XAML; its visual content is built entirely from the paired
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.Controls;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestaurantChoiceTemplate : jalvoVan.Core.Helpers.BaseTemplateCell
    {
        public RestaurantChoiceTemplate()
        {
            // Loads the markup's views into this cell; without this call the cell shows nothing.
            InitializeComponent();

        }
    }
}
