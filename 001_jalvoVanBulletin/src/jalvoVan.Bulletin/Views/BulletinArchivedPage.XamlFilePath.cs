using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [XamlFilePath ("Views/BulletinArchivedPage.xaml")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::Xamarin.Forms.Xaml.XamlCompilation (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BulletinArchivedPage : global::Xamarin.Forms.ContentPage
    {
    }
}
