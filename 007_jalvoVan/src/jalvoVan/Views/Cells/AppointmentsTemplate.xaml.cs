/*
 * A compiled XAML cell template that loads its markup on construction; its carousel position
 * handler sets a shared app-wide flag, but only on UWP.
 */
using CarouselView.FormsPlugin.Abstractions;
using jalvoVan.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsTemplate : jalvoVan.Core.Helpers.BaseTemplateCell
    {
        #region Constructors
        public AppointmentsTemplate()
        {
            InitializeComponent();
        }

        private void CarouselViewControl_PositionSelected(object sender, PositionSelectedEventArgs e)
        {
            // On every other platform selecting a position changes nothing; here the flag is only
            // ever set to true, never cleared.
            if (Device.RuntimePlatform == Device.UWP)
            {
                CoreAppData.IsUWPCarouselView = true;
            }
        }
        #endregion
    }
}
