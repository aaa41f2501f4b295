/*
 * Builds the terms and privacy page from its compiled XAML, then sets its web view's certificate
 * callback.
 */
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndPrivacyPolicyPage : ContentPage
    {
        public TermsAndPrivacyPolicyPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates webview; the callback returns false
            // for every certificate it receives.
            webview.ShouldTrustUnknownCertificate = (cert) => false;
        }
    }
}
