/*
 * Xamarin.Forms page whose layout comes from its compiled XAML, with no added behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagePopup : ContentPage
    {
        public ImagePopup()
        {
            // Loads the content defined in XAML; named elements stay null until this runs.
            InitializeComponent();
            
        }
    }
}
