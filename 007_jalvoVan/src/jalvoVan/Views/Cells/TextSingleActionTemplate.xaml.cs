/*
 * A template cell whose layout comes from its XAML, compiled at build time.
 */
namespace jalvoVan.Views.Cells {
	using global::Xamarin.Forms.Xaml;
	
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class TextSingleActionTemplate : global::jalvoVan.Core.Helpers.BaseTemplateCell {
		
		public TextSingleActionTemplate () {
			// Builds the XAML-declared children; without this call the cell stays empty.
			this.InitializeComponent ();
		}
	}
}
