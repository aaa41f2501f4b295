/*
 * Code-behind for a Xamarin.Forms page that, on each appearance, re-enables navigation on its view
 * model, clears the open-issues list and asks the view model to reload it.
 */
using jalvoVan.Core.CustomException;
using jalvoVan.Services.ViewModels;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class MyLoggedIssuesOpenPage : ContentPage
    {
        public MyLoggedIssuesOpenPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                (BindingContext as MyLoggedIssuesOpenPageViewModel).CanNavigate = true;
                // A null list skips the reload, though navigation is already re-enabled.
                if ((BindingContext as MyLoggedIssuesOpenPageViewModel).OpenIssuesList != null)
                    (BindingContext as MyLoggedIssuesOpenPageViewModel).OpenIssuesList.Clear();
                else
                    return;
                var ListIssueTask = (BindingContext as MyLoggedIssuesOpenPageViewModel).CallReportIssueOPENList();
                Task.WhenAll(ListIssueTask);
            }
            catch(Exception ex)
            {
                // Failures in the synchronous part, such as a binding context of another type, are
                // logged rather than thrown.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as MyLoggedIssuesOpenPageViewModel).GoBack();
            // Returning true suppresses the default back handling, leaving navigation to GoBack.
            return true;
        }
    }
}
