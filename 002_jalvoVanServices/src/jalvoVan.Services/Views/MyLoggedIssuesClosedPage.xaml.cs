/*
 * Each time the page appears, it empties the view model's closed-issues list and asks it to
 * reload; back presses are handed to the view model.
 */
using jalvoVan.Core.CustomException;
using jalvoVan.Services.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static jalvoVan.Core.CustomException.AnalyticsSingleton;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyLoggedIssuesClosedPage : ContentPage
	{
        public MyLoggedIssuesClosedPage()
		{
			InitializeComponent();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // A null list ends the refresh early, and a missing view model throws here and is
                // caught below.
                if ((this.BindingContext as IssuesClosedPageViewModel).ClosedIssuesList != null)
                    (this.BindingContext as IssuesClosedPageViewModel).ClosedIssuesList.Clear();
                else
                    return;

                var ctsPending = (this.BindingContext as IssuesClosedPageViewModel).CallReportIssueCLOSEDList();

                Task.WhenAll(ctsPending);
            }
            catch (Exception ex)
            {
                // Errors go to the analytics singleton instead of being rethrown.
                GetInstance.Analyze(ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as IssuesClosedPageViewModel).GoBackMethod();
            // Returning true marks the press handled, so Xamarin.Forms skips its default back
            // navigation.
            return true;
        }
    }
}
