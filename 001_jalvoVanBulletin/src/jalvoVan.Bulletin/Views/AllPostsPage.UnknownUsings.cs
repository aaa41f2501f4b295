using System.Diagnostics.CodeAnalysis;
using Prism.Navigation;
using jalvoVan.Bulletin.Model;
using jalvoVan.Bulletin.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllPostsPage : ContentPage
    {
    }
}
