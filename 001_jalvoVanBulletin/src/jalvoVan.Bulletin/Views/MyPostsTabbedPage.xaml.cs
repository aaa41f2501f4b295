/*
 * Builds a tabbed page from its XAML and publishes its tab count to shared app data.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomRenderers;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPostsTabbedPage : TabTopPageCore
    {
        public MyPostsTabbedPage()
        {
            InitializeComponent();
            // This runs after InitializeComponent, once the tabs exist.
            CoreAppData.GetInstance.NumofTabs = MyPosts.Children.Count;
        }
    }
}
