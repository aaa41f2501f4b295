/*
 * Code-behind whose constructor builds the view from its XAML markup, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeVFeaturesTemplate
    {
        public WelcomeVFeaturesTemplate()
        {
            // Creates the elements declared in XAML; named fields stay null until this runs.
            InitializeComponent();
        }
    }
}
