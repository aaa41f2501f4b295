/*
 * Shows a guest's barcode image from a URL in a popup, with a close button and a download button
 * that passes the stored URL to the platform share service. The constructor shows either the image
 * and download button or a placeholder label, depending on whether a URL was given. Both click
 * handlers send any exception to analytics rather than letting it escape.
 */
using System;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Interfaces;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace jalvoVan.FoodAndEntertainment.Views.VoucherTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarCodeFullView : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Kept so the download handler shares the same URL the image was loaded from.
        /// </summary>
        private string BarCodeURI;
        private readonly IReadWritePermission _permission;
        public BarCodeFullView(string imageURL, string guestName)
        {
            InitializeComponent();
            BarCodeURI = imageURL;
            // Permission is requested only on Android, so elsewhere _permission stays null.
            if (Device.RuntimePlatform == Device.Android)
            {
                _permission = DependencyService.Get<IReadWritePermission>();
                _permission.AllowReadWritePermission();
            }
            FoodAndDiningAppData.IsDownloadEnabled = true;
            headerLabel.Text = "Your guest " + guestName + "'s barcode:";
            // A null or empty URL shows only the placeholder label, and no image load is
            // attempted.
            if (imageURL == null || imageURL == "")
            {
                downbloadButton.IsVisible = false;
                barCodeImage.IsVisible = false;
                noBarCodeLabel.IsVisible = true;
            }
            else
            {
                downbloadButton.IsVisible = true;
                barCodeImage.IsVisible = true;
                noBarCodeLabel.IsVisible = false;
                // The Uri constructor throws for a relative string such as "barcode.png", so the
                // URL must be absolute.
                barCodeImage.Source = ImageSource.FromUri(new Uri(imageURL.ToString()));
                barCodeImage.Aspect = Aspect.AspectFit;
            }
        }
        async void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        void DownbloadButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The share call is given two empty strings and the barcode URL.
                DependencyService.Get<IShare>().Show("", "", BarCodeURI);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
