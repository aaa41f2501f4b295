/*
 * Cell template whose constructor only builds its compiled XAML layout.
 */
using jalvoVan.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarTemplate : BaseTemplateCell
	{
		public CarTemplate ()
		{
			// Creates the controls declared in the paired XAML markup.
			InitializeComponent ();
		}
	}
}
