/*
 * A cell template whose carousel position handler sets a shared CoreAppData flag when running on
 * UWP.
 */
using jalvoVan.Core;
using jalvoVan.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextSliderTemplate : BaseTemplateCell
    {
        public TextSliderTemplate()
        {
            InitializeComponent();
        }

        private void CarouselViewControl_PositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            if (Device.RuntimePlatform == "UWP")
            {
                // The handler only ever sets the flag to true; nothing here resets it.
                CoreAppData.IsUWPCarouselView = true;
            }
        }
    }
}
