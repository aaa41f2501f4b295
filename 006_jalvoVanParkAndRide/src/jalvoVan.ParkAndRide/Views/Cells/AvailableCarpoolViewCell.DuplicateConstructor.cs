/*
 * Cell template whose XAML is compiled at build time, and building one loads that markup.
 */
using System.Runtime.CompilerServices;
using jalvoVan.Core.Controls;
using jalvoVan.ParkAndRide.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailableCarpoolViewCell : BaseTemplate
    {
        public AvailableCarpoolViewCell()
        {
            // Creates the controls declared in the paired XAML; without this call the cell shows
            // nothing.
            InitializeComponent();
        }
    }
}
