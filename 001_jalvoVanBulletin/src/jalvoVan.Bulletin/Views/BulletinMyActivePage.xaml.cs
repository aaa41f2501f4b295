/*
 * Each time it appears, the page resets its BulletinMyPostViewModel binding context by clearing
 * its lists, hiding edit and menu items and zeroing the offset, then starts reloading active
 * posts; the back button goes through the view model.
 */
using System.Threading.Tasks;
using jalvoVan.Bulletin.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BulletinMyActivePage : ContentPage
	{
		private ContentPage MyActivePage;

		private ListView ActiveList;

		private ContentView PopupView;

		public BulletinMyActivePage()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// BindingContext must be a BulletinMyPostViewModel, or the cast gives null and this
			// line throws.
			if ((BindingContext as BulletinMyPostViewModel).ActivePostsList != null)
			{
				(BindingContext as BulletinMyPostViewModel).ActivePostsList.Clear();
			}

			if ((BindingContext as BulletinMyPostViewModel).ActiveSelectedPosts != null)
			{
				(BindingContext as BulletinMyPostViewModel).ActiveSelectedPosts.Clear();
			}

			(BindingContext as BulletinMyPostViewModel).EditItemVisible = (BindingContext as BulletinMyPostViewModel).MenuItemVisible = false;

			(BindingContext as BulletinMyPostViewModel).ActivePostListOffset = 0;

			var t1 = (BindingContext as BulletinMyPostViewModel).GetActivePostList();

			Task.WhenAll(t1);


		}
		protected override bool OnBackButtonPressed()
		{
			(BindingContext as BulletinMyPostViewModel).GoBackMethod();
			// Returning true marks the press handled, so the default back navigation does not run.
			return true;
		}


	}
}
