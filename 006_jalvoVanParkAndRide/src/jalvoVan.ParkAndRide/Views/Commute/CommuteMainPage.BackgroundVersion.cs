/*
 * Loads the compiled XAML layout, then takes the page background from an application resource; a
 * property supplies the template for travel-info cells.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.ParkAndRide.ViewModels;
using jalvoVan.ParkAndRide.Views.Cells;
using Prism.Navigation;
using jalvoVan.ParkAndRide.Helpers;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommuteMainPage : ContentPage
    {
        public CommuteMainPage()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this value replaces any background the XAML
            // assigned.
            this.Background = Application.Current.Resources.GetValue<Color>(ResourceConstants.Background);
        }

        /// <summary>
        /// Each read builds a new DataTemplate.
        /// </summary>
        private DataTemplate TravelInfoTemplate => new DataTemplate(() => new TravelInfoViewCell());
    }
}
