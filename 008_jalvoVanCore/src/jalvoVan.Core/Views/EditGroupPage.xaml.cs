/*
 * Xamarin.Forms content page whose layout comes from XAML compiled at build time; it adds no logic
 * of its own.
 */
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace jalvoVan.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditGroupPage : ContentPage
    {
        #region Constructors
        public EditGroupPage()
        {
            // Builds the XAML-defined elements; anything touching them must come after this call.
            InitializeComponent();
        }
        #endregion
    }
}
