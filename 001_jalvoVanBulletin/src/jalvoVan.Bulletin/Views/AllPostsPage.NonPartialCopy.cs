/*
 * Declares an empty Xamarin.Forms page class tied to its XAML file path, with compiled XAML and no
 * code-coverage tracking.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views/AllPostsPage.xaml")]
    public class AllPostsPage : ContentPage
    {
    }
}
