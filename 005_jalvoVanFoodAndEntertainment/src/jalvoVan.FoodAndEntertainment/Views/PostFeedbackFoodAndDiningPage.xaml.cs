/*
 * Feedback page without a navigation bar whose text-change handler shows the editor's current
 * length against 140, such as "12 / 140".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views
{

	[XamlFilePath("Views/PostFeedbackFoodAndDiningPage.xaml")]
	public partial class PostFeedbackFoodAndDiningPage : ContentPage
	{
		public PostFeedbackFoodAndDiningPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}

		void Handle_TextChanged(object sender, TextChangedEventArgs e)
		{
			editorCharacters.Text = $"{editor.Text.Length} / 140";
		}
	}
}
