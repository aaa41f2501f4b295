/*
 * Shows a popup with the given body text; its button broadcasts one of two save messages through
 * MessagingCenter, chosen by the constructor flag, then closes the popup.
 */
using System;
using jalvoVan.Core.CustomException;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SavePreferencesPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        bool _isFeatureCard = false;
        /// <summary>
        /// featureCard defaults to true, so callers that omit it get the featured-card save
        /// message.
        /// </summary>
        public SavePreferencesPopUp(string body, bool featureCard = true)
        {
            InitializeComponent();
            _isFeatureCard = featureCard;
            bodyLabel.Text = body;
        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (_isFeatureCard)
                {
                    MessagingCenter.Send(this, "SaveMyFeaturedCardSettings");
                }
                else
                {
                    MessagingCenter.Send(this, "SaveMyWidgetSettings");
                }
                           
                PopupNavigation.Instance.PopAsync(true);
            }
            catch(Exception ex){
                // Errors are reported to analytics, not rethrown; if Send throws, PopAsync is
                // skipped and the popup stays open.
                jalvoVan.Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
