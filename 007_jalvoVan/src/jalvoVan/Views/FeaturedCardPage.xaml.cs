/*
 * Marks the featured-cards mode as active and widgets as inactive in shared SmartAppData flags
 * each time this XAML page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Bulletin;
namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeaturedCardPage : ContentPage
    {
        public FeaturedCardPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// When Page Appears
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set on every appearance rather than in the constructor, so returning to this page
            // restores these flag values.
            SmartAppData.IsFeaturedCards = true;
            SmartAppData.IsWidgets = false;
        }

    }
}
