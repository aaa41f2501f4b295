/*
 * Shows a popup list of floors and reports the user's pick back to the caller through a callback.
 * On iOS and Android the list first scrolls to the floor marked IsSelected. Tapping a floor calls
 * the callback only when that floor differs from the assigned one, then slides the content down
 * and removes the popup. The back button closes the popup the same way, while a tap on the
 * background gesture closes it without animating. The shared flag CoreAppData.RgPluginWait is true
 * while the popup is showing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.DeskControl;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FloorPicker : PopupPage
    {
        /// <summary>
        /// Floor the caller already has; tapping this floor closes the popup without calling the
        /// callback.
        /// </summary>
        int assignedFloorId;

        /// <summary>
        /// Only ever called here with true and the tapped floor.
        /// </summary>
        private event Action<bool, EntityDetails> Callback;
        public FloorPicker(ObservableCollection<EntityDetails> floorDatas, int assignedFloorId, Action<bool, EntityDetails> callback)
        {
            try
            {
                InitializeComponent();
                Callback = callback;
                floorPickerHeader.Text = AppResources.SelectFloorLabel;
                floorsList.ItemsSource = floorDatas;
                this.assignedFloorId = assignedFloorId;

                // The first floor flagged IsSelected, or null when none is, in which case no
                // scroll happens.
                var items = floorDatas.FirstOrDefault(x => x.IsSelected);

                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                    case Device.Android:
                        if (items != null)
                        {
                            floorsList.ScrollTo(items, ScrollToPosition.Center, true);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async void FloorsList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var item = e.Item as EntityDetails;
                // With assignedFloorId 4, tapping EntityID 7 calls the callback, while tapping 4
                // only closes. A non-EntityDetails item leaves item null, so the exception is
                // caught and logged.
                if (item.EntityID != assignedFloorId)
                {
                    Callback(true, item);
                }
                await StackAnimation();
                await CoreAppData.GetInstance.RemovePopupPageMethod();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        #region Animation
        private async Task StackAnimation()
        {
            // Moves the content 275 units down over 150 ms so that it slides out before the popup
            // is removed.
            await floatingContent.TranslateTo(floatingContent.TranslationX,
                                          floatingContent.TranslationY + 275, 150, Easing.SinOut);
        }
        #endregion

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await StackAnimation();
                    await CoreAppData.GetInstance.RemovePopupPageMethod();
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            });
            // Returning true stops the default back navigation, so the animated close above runs
            // instead.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CoreAppData.RgPluginWait = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared here so the flag set in OnAppearing does not outlive the popup.
            CoreAppData.RgPluginWait = false;
            // Detaches the list from the caller's collection once the popup is gone.
            floorsList.ItemsSource = null;
        }
        /// <summary>
        /// Closes the popup with no slide animation and no callback.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
