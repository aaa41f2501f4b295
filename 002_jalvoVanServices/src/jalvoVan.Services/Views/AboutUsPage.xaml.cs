/*
 * Code-behind for the About Us page; each time the page appears it sets the shared CanOpenDialler
 * flag to true.
 */
using jalvoVan.Core.Constants;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using Prism.Ioc;
using Xamarin.Forms;
using static jalvoVan.Services.AppData;

namespace jalvoVan.Services.Views
{
    public partial class AboutUsPage : ContentPage
    {
        public AboutUsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AppData.CanOpenDialler = true;
        }
    }
}
