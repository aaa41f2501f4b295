/*
 * Air conditioning tab page: each time it appears, it marks itself as the selected page in shared
 * app data, then asks its bound RoomControlViewModel to restore the data kept across tab changes.
 */
using jalvoVan.Bulletin.RoomControl.ViewModels;
using jalvoVan.Core.Resources;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.RoomControl.Views
{

    public partial class EnvironmentRoomControlPage : ContentPage
    {
        public EnvironmentRoomControlPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BulletinAppData.GetInstance.SelectedPage = AppResources.AirConditioning;
            (this.BindingContext as RoomControlViewModel).RetainTheDataWhenChangingTabs();
        }
    }
}
