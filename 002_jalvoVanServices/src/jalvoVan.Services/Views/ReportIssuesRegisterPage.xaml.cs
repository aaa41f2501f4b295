/*
 * Code-behind for an issue-report page that sets navigation bar visibility per platform, enables
 * keyboard resizing on Android, routes the back button to the bound ReportIssuesPageViewModel, and
 * on UWP attaches one-shot TextChanged handlers that focus then unfocus a field.
 */
namespace jalvoVan.Services.Views
{
    using jalvoVan.Services.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportIssuesRegisterPage : jalvoVan.Core.Controls.CustomContentPage
    {
        public ReportIssuesRegisterPage()
        {
            this.InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, true);
            }
            // Resize shrinks the window when the soft keyboard opens; it is set on the current
            // Application, so it reaches every page.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.UWP)
            {
                // Attached on each appearance; each handler detaches itself after its first call.
                this.descriptionEntry.TextChanged += this.descriptionEntry_TextChanged;
                this.IssueLocationLabel.TextChanged += this.IssueLocationLabel_TextChanged;
            }
        }
       
        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as ReportIssuesPageViewModel).GoBack();
            // Returning true marks the press handled, so default back navigation is skipped and
            // GoBack navigates instead.
            return true;
        }
        void descriptionEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var que = (jalvoVan.Core.Controls.CustomEditor)sender;
            // Empty text skips the focus toggle but still detaches the handler.
            if (que.Text != string.Empty)
            {
                que.Focus();
                que.Unfocus();
            }
            que.TextChanged -= descriptionEntry_TextChanged;
        }
        void IssueLocationLabel_TextChanged(object sender, TextChangedEventArgs e)
        {
            var que = (jalvoVan.Core.CustomRenderers.PaddingEntry)sender;
            if (que.Text != string.Empty)
            {
                que.Focus();
                que.Unfocus();
            }
            que.TextChanged -= IssueLocationLabel_TextChanged;
        }
    }
}
