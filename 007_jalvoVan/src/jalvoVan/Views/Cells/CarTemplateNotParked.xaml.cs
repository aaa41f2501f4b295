using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using jalvoVan.Core.Helpers;
using Prism.Ioc;
using Prism.Services;

namespace jalvoVan.Views.Cells
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarTemplateNotParked : BaseTemplateCell
    {
        /// <summary>
        /// The cell's layout lives in its XAML, which the XamlCompilation attribute compiles at
        /// build time.
        /// </summary>
        public CarTemplateNotParked()
        {
            InitializeComponent();
        }
    }
}
