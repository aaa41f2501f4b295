/*
 * Shows one remote image in a popup, scaled to fit without cropping. The close button and the back
 * button both dismiss it through shared app data, and any exception they raise goes to analytics.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;

namespace jalvoVan.Bulletin.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPopupPage : PopupPage
    {
        public MyPopupPage(string imageURL)
        {
            InitializeComponent();
            // An absolute URI is required; a malformed one makes the Uri constructor throw outside
            // any try block.
            fullImage.Source = ImageSource.FromUri(new Uri(imageURL.ToString()));
            fullImage.Aspect = Aspect.AspectFit;
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod();
            }
            catch (Exception exc)
            {
                AnalyticsSingleton.GetInstance.Analyze(exc);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                CoreAppData.GetInstance.RemovePopupPageMethod();
            }
            catch (Exception exc)
            {
                AnalyticsSingleton.GetInstance.Analyze(exc);
            }
            // Returning true marks the back press as handled, so the default back navigation does
            // not also run.
            return true;
        }
    }
}
