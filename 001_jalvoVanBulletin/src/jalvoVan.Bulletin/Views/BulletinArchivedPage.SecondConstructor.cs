/*
 * Supplies a parameterless constructor for a compiled-XAML page, building its markup-defined view
 * on creation.
 */
using FFImageLoading.Forms;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BulletinArchivedPage : ContentPage
    {
        public BulletinArchivedPage()
        {
            // Named markup elements stay null until this call builds the view.
            InitializeComponent();
        }
    }
}
