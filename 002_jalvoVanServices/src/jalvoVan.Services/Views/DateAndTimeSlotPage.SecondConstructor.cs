/*
 * Supplies a parameterless constructor for this page that builds its compiled XAML layout.
 */
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Services.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateAndTimeSlotPage : ContentPage
    {
        public DateAndTimeSlotPage()
        {
            // Creates the XAML-declared controls, so named elements are null until this call
            // returns.
            InitializeComponent();
        }
    }
}
