/*
 * Page code-behind that gives two repeaters one shared button template and, when the page
 * disappears, sets DontExecute on its view model.
 */
using jalvoVan.ParkAndRide.ViewModels.DeskControl;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    /// <summary>
    /// Ekran urządzeń 'inne'
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OthersDeskControl : ContentPage
    {
        public OthersDeskControl()
        {
            InitializeComponent();
            // InitializeComponent must run first, since it assigns the named repeater fields from
            // XAML.
            brightnessRepeater.ItemTemplate = colorRepeater.ItemTemplate = CreateLightButtonTemplate();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // A null or different binding context leaves the flag untouched.
            OthersDeskControlViewModel vm = BindingContext as OthersDeskControlViewModel;
            if (vm != null) vm.DontExecute = true;
        }
    }
}
