/*
 * Code-behind for a cell template whose handler, when a carousel selects a position on UWP, sets a
 * flag shared through CoreAppData.
 */
using CarouselView.FormsPlugin.Abstractions;
using jalvoVan.Core;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialFoodForTodayTemplate : BaseTemplateCell
    {
        public SpecialFoodForTodayTemplate()
        {

            // Builds the XAML-defined layout and wires its event handlers.
            InitializeComponent();
        }

        private void CarouselViewControl_PositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            // On other platforms the flag is left untouched, and nothing here resets it, so once
            // set it stays true.
            if (Device.RuntimePlatform == "UWP")
            {
                CoreAppData.IsUWPCarouselView = true;
            }
        }
    }
}
