/*
 * Xamarin.Forms page that only builds its layout from the paired XAML.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.Views
{
    public partial class LoadingIndicatorPage : ContentPage
    {
        public LoadingIndicatorPage()
        {
            // Without this call, the XAML-defined content never loads.
            InitializeComponent();
        }
    }
}
