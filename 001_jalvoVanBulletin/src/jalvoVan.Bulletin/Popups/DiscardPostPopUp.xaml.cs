/*
 * Asks the user to confirm discarding either a post or a locker edit, with the header text chosen
 * by the mode and the body text supplied by the caller. Any button press closes the popup, and the
 * discard choice is broadcast through MessagingCenter only when the popup disappears.
 */
using System;

using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;

namespace jalvoVan.Bulletin.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscardPostPopUp : PopupPage
    {
        /// <summary>
        /// Becomes true only when the button whose ClassId is "1" is pressed, and is read in
        /// OnDisappearing.
        /// </summary>
        bool _isDiscard;
        bool _isPost;
        public DiscardPostPopUp(string body, bool isPost = true)
        {
            InitializeComponent();
            _isDiscard = false;
            _isPost = isPost;
            if (isPost)
            {
                discardHeaderLabel.Text = AppResources.DiscardPost;
            }
            else
            {
                discardHeaderLabel.Text = AppResources.EditLockerDiscardHeader;
            }
            discardBodyLabel.Text = body;
        }
        async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any other button just closes the popup, leaving _isDiscard false, so no message
                // is sent.
                if ((sender as Button).ClassId == "1")
                {
                    _isDiscard = true;
                }
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The mode picks the message name, so "DiscardPostFlag" and "DiscardEditLockerFlag"
            // subscribers each hear only their own confirmations.
            if (_isPost == true)
            {
                if (_isDiscard)
                {
                    MessagingCenter.Send<DiscardPostPopUp>(this, "DiscardPostFlag");
                }
            }
            else
            {
                if (_isDiscard)
                {
                    MessagingCenter.Send<DiscardPostPopUp>(this, "DiscardEditLockerFlag");
                }
            }
        }
    }
}
