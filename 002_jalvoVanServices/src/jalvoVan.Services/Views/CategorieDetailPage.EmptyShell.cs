using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CategorieDetailPage : ContentPage
	{
	}
}
