/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from compiled XAML.
 */
using Xamarin.Forms.Xaml;


namespace jalvoVan.Core.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OutgoingViewCell : Xamarin.Forms.ViewCell
	{
		public OutgoingViewCell ()
		{
			// Builds the cell's views from its XAML markup.
			InitializeComponent ();
		}
	}
}
