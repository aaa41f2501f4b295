/*
 * Feedback page code-behind that copies the editor text into shared app data with a length
 * counter, and hands back presses to the view model.
 */
using jalvoVan.Core.Resources;
using jalvoVan.Services.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostFeedbackPage : ContentPage
    {
        void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (editor.Text != null)
            {
                // For example, "Hello" shows "5 / 500"; a null Text leaves both the counter and
                // the stored text unchanged.
                editorCharacters.Text = $"{editor.Text.Length} / 500";
                AppData.SelectedFeedbackMessageDesc = editor.Text;
            }
        }

        public PostFeedbackPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The bar hidden above is shown again only on UWP.
            if (Device.RuntimePlatform == "UWP")
            {
                NavigationPage.SetHasNavigationBar(this, true);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as PostFeedbackViewModel).GoBack();

            // Returning true stops the default back navigation, leaving it to the view model's
            // GoBack.
            return true;
        }
    }
}
