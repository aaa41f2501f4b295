/*
 * Xamarin.Forms page that loads its XAML layout and reports any load exception to analytics.
 */
using System;
using jalvoVan.Core.CustomException;
using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class FeedBackPage : ContentPage
    {
	    public FeedBackPage ()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // Not rethrown, so the page is still created when loading fails.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
