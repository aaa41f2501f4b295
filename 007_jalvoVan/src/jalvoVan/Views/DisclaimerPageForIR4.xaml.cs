/*
 * Disclaimer page that routes hardware back-button presses to its view model instead of letting
 * the system navigate back.
 */
using jalvoVan.ViewModels;
using Xamarin.Forms;

namespace jalvoVan.Views
{
    public partial class DisclaimerPageForIR4 : ContentPage
    {
        public DisclaimerPageForIR4()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as DisclaimerPageViewModel).BackButtonPressed();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }
    }
}
