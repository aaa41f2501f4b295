/*
 * Shows a popup list of desks and reports the chosen one to the caller. The constructor flags each
 * desk from the favourites map, binds the list and, on iOS and Android, scrolls to the selected
 * desk. A tap on a desk stores its IsTririga flag in the shared app data and invokes the callback
 * only for a desk other than the assigned one. It then slides the content down and removes the
 * popup. The back button and the background tap also close the popup without invoking the
 * callback.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.ParkAndRide.Models.DeskControl;
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace jalvoVan.ParkAndRide.Views.DeskControl {
    [XamlFilePath("Views/DeskControl/DeskPicker.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeskPicker : PopupPage {
        int assignedDeskId;

        public DeskPicker(ObservableCollection<EntityDetails> deskss, int assignedDeskId, Dictionary<string, int> favDesks, Action<bool, EntityDetails> callback) {
            try {
                InitializeComponent();

                Callback = callback;
                deskPickerHeader.Text = Core.Resources.AppResources.SelectDesks;
                ObservableCollection<EntityDetails> desks = new ObservableCollection<EntityDetails>();
                foreach (EntityDetails item in deskss) {
                    if (favDesks.ContainsKey(item.EntityName)) {
                        // A map value of 0 sets IsTririga true and IsFavorite false, and any other
                        // value, such as 3, gives the reverse. Names missing from the map get both
                        // flags false.
                        item.IsTririga = favDesks[item.EntityName] == 0;
                        item.IsFavorite = favDesks[item.EntityName] != 0;
                    } else {
                        item.IsTririga = false;
                        item.IsFavorite = false;
                    }
                    desks.Add(item);
                }
                desksList.ItemsSource = desks;

                this.assignedDeskId = assignedDeskId;
                // The selected desk is looked up in the incoming collection. The list holds those
                // same items, so ScrollTo can locate it.
                var obj = deskss.FirstOrDefault(x => x.IsSelected);

                switch (Device.RuntimePlatform) {
                    case Device.iOS:
                    case Device.Android:
                        // Only iOS and Android scroll, and only when a desk is marked selected.
                        if (obj != null) {
                            desksList.ScrollTo(obj, ScrollToPosition.Center, true);
                        }
                        break;
                }
            } catch (Exception ex) {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private event Action<bool, EntityDetails> Callback;

        private async void DesksList_ItemTapped(object sender, ItemTappedEventArgs e) {
            try {
                var item = e.Item as EntityDetails;
                ParkAndRideAppData.GetInstance.IsTrairigaDefault = item.IsTririga;
                // Tapping the already assigned desk skips the callback and just closes the popup.
                if (item.EntityID != assignedDeskId) {
                    Callback(true, item);
                }
                await StackAnimation();
                await Core.CoreAppData.GetInstance.RemovePopupPageMethod(false);
            } catch (Exception ex) {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async System.Threading.Tasks.Task StackAnimation() {
            // Slides the content 275 units down over 150 ms, so it leaves the screen before the
            // page is removed.
            await floatingContent.TranslateTo(floatingContent.TranslationX, floatingContent.TranslationY + 275,
               150, Easing.SinOut);
        }

        protected override bool OnBackButtonPressed() {
            Device.BeginInvokeOnMainThread(async () => {
                try {
                    await StackAnimation();
                    await Core.CoreAppData.GetInstance.RemovePopupPageMethod(false);
                } catch (Exception ex) {
                    Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            });
            // Returning true blocks the default back handling. The popup closes through the
            // animated path instead.
            return true;
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // Stays true while this popup is showing and is reset in OnDisappearing.
            Core.CoreAppData.RgPluginWait = true;
        }
        protected override void OnDisappearing() {
            base.OnDisappearing();
            Core.CoreAppData.RgPluginWait = false;
            // Detaches the list from the desk items once the popup is gone.
            desksList.ItemsSource = null;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            try {
                // Closes the popup without the slide animation and without invoking the callback.
                await Core.CoreAppData.GetInstance.RemovePopupPageMethod(false);
            } catch (Exception ex) {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
