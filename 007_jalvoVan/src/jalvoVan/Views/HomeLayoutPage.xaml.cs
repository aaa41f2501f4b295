/*
 * Loads the tabbed home page from XAML and stores its tab count in shared app data.
 */
using jalvoVan.Core;
using Xamarin.Forms;

namespace jalvoVan.Views
{
    public partial class HomeLayoutPage : Core.CustomRenderers.TabTopPageCore
    {
        public HomeLayoutPage()
        {
            InitializeComponent();
            // HomeLayout only exists after InitializeComponent runs, so this must follow it.
            CoreAppData.GetInstance.NumofTabs = HomeLayout.Children.Count;
        }
    }
}
