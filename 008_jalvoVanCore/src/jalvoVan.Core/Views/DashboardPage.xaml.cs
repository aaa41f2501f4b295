/*
 * Code-behind for the dashboard page: each time it appears it resets the view model's navigation
 * state, refreshes the list only when the shared RunDashFromBehind flag is set, and publishes the
 * view model's FAB navigation service to CoreAppData.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.CustomException;
using System;

namespace jalvoVan.Core.Views
{


    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views/DashboardPage.xaml")]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            InitializeComponent();
            // Cleared here so the first appearance only refreshes if something sets the flag in
            // between.
            CoreAppData.RunDashFromBehind = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try{

                (BindingContext as DashboardViewModel).IsNavigated = false;
            if (CoreAppData.RunDashFromBehind)
            {
                (BindingContext as DashboardViewModel).ListRefreshAction();
                // Reset after refreshing so later appearances don't refresh again unless the flag
                // is set anew.
                CoreAppData.RunDashFromBehind = false;

            }
            CoreAppData.FabNavigationService = (BindingContext as DashboardViewModel).ForFabNavService;
            }catch(Exception e){
                // Any exception, including one from a BindingContext that isn't a
                // DashboardViewModel, is reported and not rethrown.
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as DashboardViewModel).GoBack();
            // Returning true marks the back press as handled, so the platform does not pop the
            // page itself.
            return true;
        }
    }
}
