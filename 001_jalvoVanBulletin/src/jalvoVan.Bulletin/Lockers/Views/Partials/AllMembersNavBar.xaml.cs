/*
 * Content view that loads its XAML layout and sets the navigation-bar attached property on itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Lockers.Views.Partials
{       
	public partial class AllMembersNavBar : ContentView
    {
        public AllMembersNavBar()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, true);
        }
    }
}
