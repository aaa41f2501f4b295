/*
 * Shows a page titled from SmartAppData that lists SmartAppData.ReleaseNotesList in its XAML list
 * view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VersionFeatureListPage : ContentPage
	{
		public VersionFeatureListPage ()
		{
			Title = SmartAppData.FeatresCardTitle;
			InitializeComponent ();

			// listView exists only after InitializeComponent runs, so this assignment must follow
			// that call.
			listView.ItemsSource = SmartAppData.ReleaseNotesList;
		}
	}
}
