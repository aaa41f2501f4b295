/*
 * Shows a confirmation popup with caller-supplied header and body text. A click only records the
 * choice and closes the popup; the choice is reported when the popup disappears.
 */
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace jalvoVan.ParkAndRide.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscardRegisterPopUp : PopupPage
    {
        /// <summary>
        /// Written by the click handler and read in OnDisappearing after the popup closes.
        /// </summary>
        private bool _isDiscard;
        public event Action<bool> CallBack;

        public DiscardRegisterPopUp(string header, string body, Action<bool> callBack)
        {
            InitializeComponent();
            CallBack = callBack;
            _isDiscard = false;
            discardHeaderLabel.Text = header;
            discardBodyLabel.Text = body;
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                Button clickedButton = sender as Button;
                // A button whose ClassId is "0" means keep; any other ClassId counts as discard.
                if (clickedButton.ClassId == "0")
                { 
                    _isDiscard = false;
                }
                else
                {
                    _isDiscard = true;
                }
                PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Only a discard choice is reported: the callback receives true and subscribers get
            // the message, while keep reports nothing.
            if (_isDiscard)
            {
                CallBack.Invoke(true);
                MessagingCenter.Send(this, "DiscardCarRegistration");
            }
        }
    }
}
