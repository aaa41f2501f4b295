/*
 * Gives the partial page a parameterless constructor that builds its XAML-compiled layout through
 * InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyGroupsPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent loads the page's XAML content; elements named in that XAML are unset
        /// before it runs.
        /// </summary>
        public MyGroupsPage() => InitializeComponent();
    }
}
