using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.FoodAndEntertainment.Models.VoucherModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views.VoucherTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestSelectionPopUp : PopupPage
    {
        #region Class members declaration

        /// <summary>
        /// Gets or sets the guest types list.
        /// </summary>
        /// <value>The guest types list.</value>
        List<MealGuestTypes> GuestTypesList { get; set; }

        /// <summary>
        /// The selected guest.
        /// </summary>
        int SelectedGuest;

        /// <summary>
        /// The guest KVP.
        /// </summary>
        Dictionary<string, int> guestKVP;

        #endregion

        #region Constructor

        // Load data using parameters

        /// <summary>
        /// Initializes a new instance of the <see cref="T:jalvoVan.FoodAndEntertainment.Views.VoucherTabs.GuestSelectionPopUp"/> class.
        /// </summary>
        /// <param name="selectedGuest">Selected guest.</param>
        public GuestSelectionPopUp(string selectedGuest)
        {
            InitializeComponent();
            guestKVP = new Dictionary<string, int>()
            {
                {FoodAndDiningAppData.BusinessGuestLabel, 0},

                {FoodAndDiningAppData.PrivateGuestLabel, 1},

                {FoodAndDiningAppData.DefaultGuestLabel, 2},
            };
            // The indexer throws KeyNotFoundException unless selectedGuest is one of the three
            // labels. The default label maps to 2, which matches no list entry.
            SelectedGuest = guestKVP[selectedGuest];
            LoadGuestData();
        }
        #endregion
        #region Custom Methods
        /// <summary>
        /// Stack the animation.
        /// </summary>
        /// <returns>The animation.</returns>
        async Task StackAnimation()
        {
            // Moves the content 275 units down from its current offset over 150 ms, so each call
            // slides it further.
            await floatingContent.TranslateTo(
                            floatingContent.TranslationX, floatingContent.TranslationY + 275,
                            150, Easing.SinOut);

        }

        /// <summary>
        /// Raises the back button pressed event.
        /// </summary>
        /// <returns><c>true</c>, if back button pressed was oned, <c>false</c> otherwise.</returns>
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press at once. The slide and the removal run later
            // on the main thread, and their failures go only to analytics.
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
            return true;
        }

        /// <summary>
        /// Loads the guest data.
        /// </summary>
        void LoadGuestData()
        {
            GuestTypesList = new List<MealGuestTypes>()
            {
                new MealGuestTypes
                {
                    Name = FoodAndDiningAppData.BusinessGuestLabel, ID = 0
                },
                new MealGuestTypes
                {
                    Name = FoodAndDiningAppData.PrivateGuestLabel, ID = 1
                }
            };
            // Each item's ID equals its list index, so SelectedGuest indexes the list directly. A
            // value of 2 (default guest) leaves every item unselected.
            if (SelectedGuest == 0)
            {
                //highlight business guest with Blue color
                GuestTypesList[SelectedGuest].IsSelected = true;
            }
            else if (SelectedGuest == 1)
            {
                //highlight private guest with Blue color
                GuestTypesList[SelectedGuest].IsSelected = true;
            }
            guestsList.ItemsSource = GuestTypesList;
        }

        /// <summary>
        /// Guests the list item tapped.
        /// </summary>
        /// <returns>The list item tapped.</returns>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        async void GuestsList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The message is sent only after the popup is removed. A failure in the animation
                // or the removal skips the send.
                var dataItem = e.Item as MealGuestTypes;
                //perfom animation
                await StackAnimation();
                //remove popup
                await CoreAppData.GetInstance.RemovePopupPageMethod();
                //send message with the selected guest to the GuestOrVoucherViewModel
                MessagingCenter.Send(this, "SelectedGuestTypeFlag", dataItem.ID);
            }
            catch (System.Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Raises the appearing event.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag is true only while this popup is showing, and OnDisappearing resets it.
            CoreAppData.RgPluginWait = true;
        }

        /// <summary>
        /// Raises the disappearing event.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CoreAppData.RgPluginWait = false;
            // LoadGuestData runs only from the constructor, so a page shown again after this shows
            // an empty list.
            guestsList.ItemsSource = null;
        }
        #endregion
        #region Method
        /// <summary>
        /// Tapgesture the real method.
        /// </summary>
        /// <returns>The real method.</returns>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Closing this way skips the slide animation and sends no selection message.
                await CoreAppData.GetInstance.RemovePopupPageMethod();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

            }
        }
        #endregion
    }
}
