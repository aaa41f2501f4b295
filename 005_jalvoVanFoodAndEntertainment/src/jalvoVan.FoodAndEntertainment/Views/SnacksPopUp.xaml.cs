/*
 * Shows a popup list of snacks and marks the one matching the chosen snack. A tapped snack is sent
 * through MessagingCenter under "SelectedSnackFlag", then the content slides down and the popup
 * closes. The back button does the same slide-and-close without sending anything.
 * CoreAppData.RgPluginWait is true while the popup is showing. Errors from closing are reported to
 * AnalyticsSingleton.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.FoodAndEntertainment.Models;
using System.Collections.ObjectModel;

namespace jalvoVan.FoodAndEntertainment.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SnacksPopUp : PopupPage
    {
        public SnacksPopUp(ObservableCollection<Snacks> CollectionOfSnacks, Snacks selectedSnack)
        {


            InitializeComponent();


            LoadSnacksData(CollectionOfSnacks, selectedSnack);
        }

        private void LoadSnacksData(ObservableCollection<Snacks> collectionOfSnacks, Snacks selectedSnack)
        {
            // An id of 11111 skips the loop, so every item keeps its existing IsSelected value.
            // Otherwise only items whose SnackId matches are flagged; for example, selected id 3
            // sets id-3 items true and all others false.
            if (selectedSnack.SnackId != 11111)
            {
                foreach (var item in collectionOfSnacks)
                {
                    item.IsSelected = item.SnackId == selectedSnack.SnackId ? true : false;
                }
            }

            snacksList.ItemsSource = collectionOfSnacks;


        }

        /// <summary>
        /// Slides the content 275 units down from its current offset over 150 ms. Callers await it
        /// before popping so the slide finishes first.
        /// </summary>
        async Task StackAnimation()
          => await floatingContent.TranslateTo(floatingContent.TranslationX, floatingContent.TranslationY + 275, 150, Easing.SinOut);

        //Below method is overrided for control the back button of device
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await StackAnimation();
                    // The pop is not animated because StackAnimation has already moved the
                    // content.
                    await PopupNavigation.Instance.PopAsync(false);
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            });
            // Returning true marks the press as handled, so the default back navigation does not
            // run; closing happens in the queued work above.
            return true;
        }

        //Below method will send the tapped snack and close the popup
        async void SnacksList_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                // If the item is not a Snacks, the cast yields null and that null is still sent.
                var result = e.Item as Snacks;
                // The message is sent before the animation, so subscribers get it even if closing
                // fails.
                MessagingCenter.Send(this, "SelectedSnackFlag", result);
                await StackAnimation();
                await PopupNavigation.Instance.PopAsync(false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        //On view appear this method will get fired
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CoreAppData.RgPluginWait = true;
        }

        //On view disappear this method will get fired
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            CoreAppData.RgPluginWait = false;// If RgPlugin popup is detached then CoreAppData.RgPluginWait = false;

            snacksList.ItemsSource = null;// Clear the listview source so memory will be freed 


        }

    }
}
