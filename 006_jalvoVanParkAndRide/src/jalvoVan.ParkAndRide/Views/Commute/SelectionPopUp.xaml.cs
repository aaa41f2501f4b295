/*
 * Shows the user's travel modes in a pop-up list and reports the tapped one to the caller through
 * the callback given at construction. Tapping an item invokes that callback with true and the
 * item, slides the floating content down, then pops every pop-up page. The back button and the tap
 * gesture close the pop-up through CoreAppData.RemovePopupPageMethod(false).
 * CoreAppData.RgPluginWait is true while the page is shown and false once it leaves.
 */
using System;
using System.Collections.ObjectModel;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.ParkAndRide.Models.Commute;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionPopUp : PopupPage
    {
        /// <summary>
        /// Set once in the constructor and invoked only by the item-tap handler.
        /// </summary>
        private event Action<bool, GetUserTravelModes> Callback;

        #region Constructor and Corresponding Methods

        public SelectionPopUp(ObservableCollection<GetUserTravelModes> userTravelModes,int travelModeID, Action<bool, GetUserTravelModes> callback)
        {
            try
            {
                InitializeComponent();


                Callback = callback;

                travelModesList.ItemsSource = userTravelModes;


            }
            catch (Exception e)
            {
                // Errors are reported rather than rethrown, so the constructor never throws.
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        async System.Threading.Tasks.Task StackAnimation()
        {     
            // Moves 275 units down from the current offset over 150 ms; a second call moves it a
            // further 275.
            await floatingContent.TranslateTo(floatingContent.TranslationX, floatingContent.TranslationY + 275, 150, easing: Easing.SinOut);    
        }
        #endregion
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
            // True suppresses the default back handling; the queued code closes the pop-up
            // instead.
            return true;
        }
        private async void TravelModesList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var selectedItem = e.Item as GetUserTravelModes;                             
                // If the callback throws, the animation and close are skipped and the pop-up stays
                // open.
                Callback(true, selectedItem);
                await StackAnimation();

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAllAsync(false);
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

            // Detaches the list from the caller's collection once the page leaves.
            travelModesList.ItemsSource = null;
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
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
