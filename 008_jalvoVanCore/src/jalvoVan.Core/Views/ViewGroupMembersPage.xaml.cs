/*
 * Code-behind for a page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewGroupMembersPage : ContentPage
	{
		public ViewGroupMembersPage ()
		{
			// Builds the XAML-declared controls; named elements are unset until this runs.
			InitializeComponent ();
		}
	}
}
