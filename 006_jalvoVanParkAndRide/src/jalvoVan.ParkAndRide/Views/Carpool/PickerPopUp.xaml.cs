/*
 * Shows a titled list of CreateDriverVM.AdditionalModel items in a popup and reports the tapped
 * item to the caller through the callback given to the constructor. Tapping an item calls the
 * callback with true and that item, slides the content down, then has CoreAppData remove the
 * popup. The back button slides and closes without calling the callback, and the other tap handler
 * closes with neither. CoreAppData.RgPluginWait is true while the page is showing. Each handler
 * logs its exceptions to analytics instead of letting them propagate.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerPopUp : PopupPage
    {
        event Action<bool, CreateDriverVM.AdditionalModel> Callback;


        /// <summary>
        /// Holds a copy of the items passed in, while the list view is bound to the caller's own
        /// collection.
        /// </summary>
        ObservableCollection<CreateDriverVM.AdditionalModel> _availableSeatsList = new ObservableCollection<CreateDriverVM.AdditionalModel>();

        public PickerPopUp(string PickerTitle, ObservableCollection<CreateDriverVM.AdditionalModel> PickerList, string PickedValue, Action<bool, CreateDriverVM.AdditionalModel> callback)
        {
            try
            {
                InitializeComponent();





                Callback = callback;

                pickerModeLabel.Text = PickerTitle;
                _availableSeatsList.Clear();
                foreach (CreateDriverVM.AdditionalModel item in PickerList)
                {

                    _availableSeatsList.Add(item);

                }




                pickerModesList.ItemsSource = PickerList;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }






        }

        private async Task StackAnimation()
        {
            // Moves the content 275 units below its current position over 150 ms, so a second call
            // would move it further.
            await floatingContent.TranslateTo(floatingContent.TranslationX, floatingContent.TranslationY + 275, 150, Easing.SinOut);
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await StackAnimation();
                    await CoreAppData.GetInstance.RemovePopupPageMethod(false);
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            });
            // Returning true suppresses the default back handling, and the popup closes later on
            // the main thread.
            return true;
        }

        async void PickerModesList_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            try
            {
                var pickedValue = e.Item as CreateDriverVM.AdditionalModel;
                // The callback runs before the closing animation and gets null if the tapped item
                // is not an AdditionalModel.
                Callback(true, pickedValue);
                await StackAnimation();
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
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
            // Detaches the list view from the caller's collection once the popup has left the
            // screen.
            pickerModesList.ItemsSource = null;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
