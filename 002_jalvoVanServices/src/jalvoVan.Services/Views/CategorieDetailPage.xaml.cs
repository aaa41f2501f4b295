/*
 * Builds the detail page titled with AppData.ServiceName, and each time the page appears it turns
 * dialling and view-model navigation back on. Carousel changes scroll the tab strip along.
 */
using jalvoVan.Services.ViewModels;
using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class CategorieDetailPage : ContentPage
    {
        public CategorieDetailPage()
        {
            InitializeComponent();
            RegisterNames();

            Title = AppData.ServiceName;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            AppData.CanOpenDialler = true;

            (BindingContext as CategorieDetailViewModel).CanNavigate = true;
        }

        void CarouselView_CurrentItemChanged(System.Object sender, Xamarin.Forms.CurrentItemChangedEventArgs e)
        {
            // Passes the carousel's current item to the tab view so that its matching tab scrolls
            // to the centre.
            CustomTabsView.ScrollTo(e.CurrentItem, position: ScrollToPosition.Center);
        }
    }
}
