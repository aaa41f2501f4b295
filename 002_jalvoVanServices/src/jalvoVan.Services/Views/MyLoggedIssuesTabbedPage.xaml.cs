/*
 * Code-behind for a tabbed page built on TabTopPageCore; its constructor only loads the compiled
 * XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.CustomRenderers;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyLoggedIssuesTabbedPage : TabTopPageCore
    {
        public MyLoggedIssuesTabbedPage()
        {
            InitializeComponent();
        }
    }
}
