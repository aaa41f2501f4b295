/*
 * Code-behind for a template cell that builds its XAML-defined layout and, on UWP only, records in
 * shared app data that a carousel position was selected.
 */
using System;
using jalvoVan.Core;
using jalvoVan.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using jalvoVan.Core.Models;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LockerTemplate : Core.Helpers.BaseTemplateCell
    {


        public LockerTemplate()
        {
            InitializeComponent();
        }

        void CarouselViewControl_PositionSelected(System.Object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            // For UWP when swipping the CarouselView Rendererer
            if (Xamarin.Forms.Device.RuntimePlatform == Device.UWP)
            {
                // The flag is only ever set to true here, never cleared, so it stays true after
                // the first swipe on UWP.
                CoreAppData.IsUWPCarouselView = true;
            }
        }
    }
}
