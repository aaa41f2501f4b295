using jalvoVan.Core.Constants;
using jalvoVan.Services.Models;
using jalvoVan.Services.Models.Events;
using jalvoVan.Services.Services;
using jalvoVan.Services.Services.Analytics;
using Prism.Events;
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
