/*
 * Compiled-XAML cell template whose code-behind only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.Resources;

namespace jalvoVan.Views.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NoPostMessageBoardTemplate : Core.Helpers.BaseTemplateCell
	{
		public NoPostMessageBoardTemplate()
		{
			// Builds the XAML-declared content; without this call the cell shows nothing.
			InitializeComponent();
		}
	}
}
