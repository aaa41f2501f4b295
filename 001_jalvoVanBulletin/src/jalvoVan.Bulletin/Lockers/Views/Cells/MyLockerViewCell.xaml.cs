/*
 * Constructs the cell by calling InitializeComponent, which builds the card view and assigns both
 * fields: the cell itself and the share button.
 */
using jalvoVan.Core.Models;
using jalvoVan.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Lockers.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyLockerViewCell : BaseTemplateCell
    {
        private MyLockerViewCell myLockerCell;
        private Button shareButton;

        public MyLockerViewCell()
        {
            InitializeComponent();
        }

    }

}
