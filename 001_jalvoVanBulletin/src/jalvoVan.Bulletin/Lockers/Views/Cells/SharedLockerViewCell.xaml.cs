/*
 * Code-behind for a XAML-defined cell deriving from BaseTemplateCell, whose layout comes entirely
 * from markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.Helpers;


namespace jalvoVan.Bulletin.Lockers.Views.Cells
{
    public partial class SharedLockerViewCell : BaseTemplateCell
    {
        public SharedLockerViewCell()
        {
            // Loads the paired XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
