/*
 * Hosts a web view that rejects unknown certificates, hands the hardware back button to its
 * PrivacyPageViewModel binding context, and clears two shared SmartAppData flags whenever it
 * appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
    /// <summary>
    /// privacy policy page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPage : ContentPage
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public PrivacyPage()
        {
            InitializeComponent();
            // Returning false refuses any certificate the platform does not already trust.
            webview.ShouldTrustUnknownCertificate = (sender) =>
            {
                return false;
            };
        }
        #endregion

        #region Public Methods

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as ViewModels.PrivacyPageViewModel).GoBack();
            // True marks the press handled, so Xamarin.Forms skips its default pop and GoBack
            // alone navigates.
            return true;
        }

        #endregion

        #region Override Methods
        /// <summary>
        /// Raises the appearing event.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SmartAppData.IsFeaturedCards = false;
            SmartAppData.IsWidgets = false;
        }
        #endregion
    }
}
