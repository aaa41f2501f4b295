/*
 * Code-behind for the filter page; it only loads the page's XAML layout.
 */
using Xamarin.Forms.Xaml;

namespace jalvoVan.MapsAndFacility.Views
{
    public partial class FilterPopupPage : Xamarin.Forms.ContentPage
    {
        public FilterPopupPage()
        {
            InitializeComponent();
        }
    }
}
