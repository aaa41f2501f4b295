/*
 * Page code-behind that builds one call-to-action text from the building name between two resource
 * strings, puts it on two labels, and hands the back button to the bound view model.
 */
using System.Text;
using jalvoVan.Core;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using jalvoVan.FoodAndEntertainment.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views
{

	[XamlFilePath("Views/MyOrdersListPage.xaml")]
	public partial class MyOrdersListPage : TabTopPageCore
	{
		public MyOrdersListPage()
		{
			InitializeComponent();

			var cta = new StringBuilder();
			cta.Append(AppResources.MealOrdersCTAPrefix);
			cta.Append(CoreAppData.BuildingName);
			cta.Append(AppResources.MealOrdersCTASuffix);
			openOrderLbl.Text = cta.ToString();
			closedOrderLabel.Text = cta.ToString();
		}

		protected override bool OnBackButtonPressed()
		{
			var model = BindingContext as MyOrdersListViewModel;
			model.GoBackMethod();
			// Returning true marks the back press as handled, so the page does not do its own back
			// navigation.
			return true;
		}
	}
}
