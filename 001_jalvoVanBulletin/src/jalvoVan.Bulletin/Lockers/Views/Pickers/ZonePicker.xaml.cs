/*
 * Popup that lists zone entries, broadcasts the tapped one and closes itself. The constructor
 * clears the sources of both list views, then binds the collection to the one for the current
 * platform. A tap sends the item under the zone-picked MessagingCenter message before popping the
 * popup, and the handler stays attached. A shared app flag is set while the popup shows and
 * cleared when it hides. Failures go to the analytics singleton.
 */
using System;
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Bulletin.Lockers.Models;
using jalvoVan.Core.CustomException;
using jalvoVan.Core;

namespace jalvoVan.Bulletin.Lockers.Views.Pickers
{
    public partial class ZonePicker : PopupPage
    {
        public ZonePicker(ObservableCollection<ZoneMeta> zoneMetas)
        {
            try
            {
                InitializeComponent();

                // Clearing both sources first leaves only the platform's list view holding items.
                zoneListView.ItemsSource = null;
                uwpZoneListView.ItemsSource = null;

                if (Device.RuntimePlatform == "UWP")
                {
                    uwpZoneListView.ItemsSource = zoneMetas;
                }
                else
                {
                    zoneListView.ItemsSource = zoneMetas;
                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }
        private void ZoneListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var pickedItem = e.Item as ZoneMeta;
                Xamarin.Forms.MessagingCenter.Send(this, "PickedLockerZoneFromList", pickedItem);

                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CoreAppData.RgPluginWait = true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CoreAppData.RgPluginWait = false;
        }
    }
}
