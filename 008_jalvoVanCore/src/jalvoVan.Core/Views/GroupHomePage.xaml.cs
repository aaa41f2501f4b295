/*
 * Builds the page's content from compiled XAML, then stores its number of tab children in a shared
 * app-data singleton.
 */
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupHomePage : TabTopPageCore
    {
        public GroupHomePage()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the count reflects the children built from the
            // XAML.
            CoreAppData.GetInstance.NumofTabs = GroupsHome.Children.Count;
        }
    }
}
