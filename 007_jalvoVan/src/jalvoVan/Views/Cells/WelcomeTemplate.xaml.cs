/*
 * Backs a XAML-compiled cell template derived from BaseTemplateCell; its constructor only loads
 * the layout defined in markup.
 */
using System.IO;
using System.Runtime.CompilerServices;
using jalvoVan.Core.Helpers;
using jalvoVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Path = System.IO.Path;
using Xamarin.Essentials;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeTemplate: BaseTemplateCell
    {

        public WelcomeTemplate()
        {
            // Builds the controls declared in XAML; named elements stay null until this call runs.
            InitializeComponent();
        }

    }

}
