/*
 * Shows a popup that loads food-and-dining categories in the background, gives bundled icons to
 * the first three by position, and binds them to a repeater on the UI thread. Tapping navigates to
 * the web data page, then removes the popup. The constructor starts the fetch without awaiting it,
 * so the list fills in after the popup appears.
 */
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using FoodDiningModel = jalvoVan.FoodAndEntertainment.Models;
using jalvoVan.ViewModels;
using jalvoVan.FoodAndEntertainment.Services;
using jalvoVan.Core.Resources;
namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoodOrderPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        INavigationService _navigationServiceobj;
        IFoodAndDiningServices foodAndDiningServices;
        public ObservableCollection<FoodDiningModel.FDCategories> FDCategoriesCollecton { get; set; }

        public FoodOrderPopup(INavigationService navigationService, IFoodAndDiningServices _foodAndDiningServices)
        {
            InitializeComponent();
            _navigationServiceobj = navigationService;
            foodAndDiningServices = _foodAndDiningServices;

            FDCategoriesCollecton = new ObservableCollection<FoodDiningModel.FDCategories>();
            // The returned task is discarded, so an exception thrown inside FetchCategories is not
            // observed here.
            Task.Run(() => FetchCategories());

            

        }

        public async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await _navigationServiceobj.NavigateAsync(NavigationData.WebDataPage);
                // The popup is removed only after navigation completes; if navigation throws, the
                // catch skips removal and the popup stays open.
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
            }
            catch (Exception ex)
            {

                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        async Task FetchCategories()
        {
            // Icons match categories by list order (indexes 0, 1, 2); a fourth category keeps
            // whatever icon it already had.
            string[] icons = { "dairy_restaurant_icon.png", "meat_restaurant_icon.png", "concept_resturant_icon.png" };
            FoodDiningModel.FDCategoriesList SitesListData = await foodAndDiningServices.GetCategoriesList("", "");

            List<FoodDiningModel.FDCategories> SitesList = new List<FoodDiningModel.FDCategories>(SitesListData.CategoriesList).ToList();
            int i = 0;
            // This runs on a thread-pool thread, so the bound collection and ItemsSource are
            // updated on the main thread.
            Device.BeginInvokeOnMainThread(() => {
                foreach (FoodDiningModel.FDCategories category in SitesList)
                {
                    if (i < icons.Length)
                        category.CategoryIcon = icons[i];
                    FDCategoriesCollecton.Add(category);
                    i++;
                }

                FoodRepeater.ItemsSource = FDCategoriesCollecton;
            });
        }


    }

}
