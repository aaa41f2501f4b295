/*
 * Code-behind for a XAML resource dictionary whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButtonStyle : ResourceDictionary
    {
        public ButtonStyle()
        {
            // Without this call the XAML-defined entries never load.
            InitializeComponent();
        }
    }
}
