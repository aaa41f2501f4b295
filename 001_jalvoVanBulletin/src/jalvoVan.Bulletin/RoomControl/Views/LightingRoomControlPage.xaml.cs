/*
 * Lighting tab page: each time it appears, it marks itself as the selected page in shared app data
 * and asks its bound RoomControlViewModel to restore the data kept across tab changes.
 */
using jalvoVan.Bulletin.RoomControl.ViewModels;
using jalvoVan.Core.Resources;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.RoomControl.Views
{
    public partial class LightingRoomControlPage : ContentPage
    {
        public LightingRoomControlPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BulletinAppData.GetInstance.SelectedPage = AppResources.Lighting;
            (this.BindingContext as RoomControlViewModel).RetainTheDataWhenChangingTabs();
        }
    }
}
