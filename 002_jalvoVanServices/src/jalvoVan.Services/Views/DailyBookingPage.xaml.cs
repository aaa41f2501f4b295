/*
 * Xamarin.Forms page whose layout comes from build-time-compiled XAML; the code only constructs
 * it.
 */
using jalvoVan.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DailyBookingPage : ContentPage
    {
        public DailyBookingPage()
        {
            // Builds the XAML-declared controls, which do not exist until this call returns.
            InitializeComponent();
        }
    }
}
