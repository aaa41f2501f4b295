/*
 * Hides the universal floating action button (FAB) and works out a numeric feature id from where
 * the user came. It then loads feedback types through the bound FeedBackViewModel when the page
 * appears. The FAB navigation service is saved at construction and restored on leaving, unless
 * feedback was opened from the hamburger menu.
 */
using System;
using jalvoVan.Core;
using jalvoVan.ViewModels;
using Prism.Navigation;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Feedback : ContentPage
    {
        /// <summary>
        /// Captured before anything else can replace it, so OnDisappearing can put it back.
        /// </summary>
        private INavigationService PreviousNavigationService;
        public Feedback()
        {
            InitializeComponent();
            CoreAppData.GetInstance.ChangeUniversalFabVisibility(false); // Hide FAB
            PreviousNavigationService = CoreAppData.FabNavigationService; 
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as FeedBackViewModel).BackButtonPressed();
            // Returning true suppresses the default back navigation and leaves it to the view
            // model.
            return true;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            SmartAppData.InFeedbackPage = true;

            var pages = Navigation.NavigationStack;
            var ns = "jalvoVan";
            // The page below the top of the stack is the one the user came from; with a single
            // page the "jalvoVan" default matches no pattern and yields 1.
            if (pages.Count > 1)
                ns = pages[pages.Count - 2].ToString();

            CoreAppData.FeedbackFeatureId = GetAppFeatureId(ns);
            if (BindingContext is FeedBackViewModel vm)
                await vm.GetFeedbackTypes();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            SmartAppData.InFeedbackPage = false;

            // Reset FAB navigations
            if (!CoreAppData.IsHamburgerFeedbackClicked)
            {
                CoreAppData.FabNavigationService = PreviousNavigationService;
            }

            CoreAppData.GetInstance.ChangeUniversalFabVisibility(false);
        }

        /// <summary>
        /// Checks run in order and the first match wins. The DeskControl check must precede the
        /// general ParkAndRide check, which would otherwise return 5 instead of 2.
        /// </summary>
        private int GetAppFeatureId(string ns)
        {
            if (CoreAppData.IsHamburgerFeedbackClicked) // If from menu item
                return 1;

            if (SmartAppData.IsWidgets)
                return 6;

            if (SmartAppData.IsFeaturedCards)
                return 7;

            if (Regex.IsMatch(ns, "^jalvoVan.Bulletin.Views"))
                return 2;

            if (Regex.IsMatch(ns, "^jalvoVan.ParkAndRide.Views.DeskControl"))
                return 2;

            if (Regex.IsMatch(ns, "^jalvoVan.Services.Views"))
                return 3;

            if (Regex.IsMatch(ns, "^jalvoVan.FoodAndEntertainment.Views"))
                return 4;

            if (Regex.IsMatch(ns, "^jalvoVan.MapsAndFacility"))
                return 2;

            if (Regex.IsMatch(ns, "^jalvoVan.ParkAndRide.Views"))
                return 5;

            return 1;
        }
    }
}
