/*
 * Popup that lists floor entries and reports the tapped one to subscribers. The constructor binds
 * the given collection to one of two list views, chosen by platform. A tap detaches the handler,
 * broadcasts the item through MessagingCenter, then closes the popup. A shared app flag is set
 * while the popup is shown and cleared when it disappears. Exceptions go to the analytics
 * singleton rather than being thrown.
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
    public partial class FloorPicker : PopupPage
    {
        public FloorPicker(ObservableCollection<FloorMeta> floorMetas)
        {
            try
            {
                InitializeComponent();

                if (Device.RuntimePlatform == "UWP")
                {
                    uwpFloorListView.ItemsSource = floorMetas;
                }
                else
                {
                    floorListView.ItemsSource = floorMetas;
                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }
        private void FloorListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var control = sender as ListView;
                // Detaching means further taps on this list view no longer send messages, and
                // nothing here attaches the handler again.
                control.ItemTapped -= FloorListView_ItemTapped;

                var pickedItem = e.Item as FloorMeta;
                Xamarin.Forms.MessagingCenter.Send(this, "PickedLockerFloorFromList", pickedItem);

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
