/*
 * Shows a popup that loads an image from a URL, scales it to fit, and closes through a shared app
 * helper when its button is clicked.
 */
using System;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPageOfImage : PopupPage
    {
        public DetailPageOfImage(string imageURL)
        {
            this.InitializeComponent();
            // The Uri constructor throws if the string is not an absolute URI, and a null argument
            // throws before that.
            this.fullImage.Source = ImageSource.FromUri(new Uri(imageURL.ToString()));
            // AspectFit shows the whole image without cropping.
            this.fullImage.Aspect = Aspect.AspectFit;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The handler is async void, so any exception it lets out would not return to the
            // caller.
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the popup stays open.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
