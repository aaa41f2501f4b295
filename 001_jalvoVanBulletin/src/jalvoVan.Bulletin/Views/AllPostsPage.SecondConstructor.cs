/*
 * Builds the posts page through a parameterless constructor that loads its compiled XAML layout;
 * code coverage tools skip the class.
 */
using jalvoVan.Core.Contracts;
using jalvoVan.Core.Core;
using jalvoVan.Core.Models;
using Microcharts;
using Prism.Commands;
using Rg.Plugins.Popup.Pages;
using SkiaSharp;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
    public partial class AllPostsPage : ContentPage
    {
        public AllPostsPage()
        {
            // Creates the controls declared in the page's XAML, without which the page would show
            // nothing.
            InitializeComponent();
        }
    }
}
