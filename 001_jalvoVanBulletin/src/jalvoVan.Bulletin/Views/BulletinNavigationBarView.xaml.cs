/*
 * Compiled-XAML content view that loads its markup, then marks itself as having no navigation bar.
 */
namespace jalvoVan.Bulletin.Views
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BulletinNavigationBarView : ContentView
	{
		public BulletinNavigationBarView()
		{
			// Builds the child elements declared in the XAML before the constructor continues.
			InitializeComponent();
			
			NavigationPage.SetHasNavigationBar(this, false);
		}
	}
}
