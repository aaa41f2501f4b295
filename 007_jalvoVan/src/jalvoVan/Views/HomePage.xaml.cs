using System;
using jalvoVan.Core.CustomException;
using jalvoVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        #region Constructor

        /// <summary>
        /// InitializeComponent must run before any named element from the XAML is used.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region control events

        /// <summary>
        /// Tapped event of tap gesture recognizer.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E</param>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // A binding context that is not a HomeViewModel makes the cast null, and the resulting
            // exception goes to analytics instead of escaping the gesture handler.
            try
            {
                // Tapping the page background collapses the remove-card button of the selected
                // card. With no selected card, nothing changes.
                if ((BindingContext as HomeViewModel).SelectedCardLayout != null && (BindingContext as HomeViewModel).SelectedCardLayout.IsRemoveCardButtonVisible)
                {
                    (BindingContext as HomeViewModel).SelectedCardLayout.IsRemoveCardButtonVisible = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Method to handle on back button pressed and navigation home page
        /// </summary>
        /// <returns>True value</returns>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as HomeViewModel).GoBack();
            // Returning true marks the back press as handled, so the platform does not pop the
            // page; navigation goes only through GoBack.
            return true;
        }

        /// <summary>
        /// Triggers when the user presses on any item of the list and and removes 
        /// the remove card button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // This does the same as the background tap: tapping any list item collapses a
                // remove-card button that is showing.
                if ((BindingContext as HomeViewModel).SelectedCardLayout != null && (BindingContext as HomeViewModel).SelectedCardLayout.IsRemoveCardButtonVisible)
                {
                    (BindingContext as HomeViewModel).SelectedCardLayout.IsRemoveCardButtonVisible = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion

        #region Overridden Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both flags are reset each time the home page appears, so they start false whatever
            // was shown before.
            SmartAppData.IsWidgets = false;
            SmartAppData.IsFeaturedCards = false;
        }
        #endregion
    }
}
