/*
 * Confirmation popup that reports a discard choice through a callback. A button whose ClassId is
 * "1" sets a flag and then makes the popup removal call; any other button only makes that call.
 * The callback runs later, from OnDisappearing, and only with true, so leaving without discarding
 * never invokes it.
 */
using System;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscardRequestPopUp : PopupPage
    {
        /// <summary>
        /// Stays false until the "1" button is pressed, and is read in OnDisappearing.
        /// </summary>
        bool _isDiscard;
        event System.Action<bool> Callback;
        public DiscardRequestPopUp(System.Action<bool> callback)
        {
            InitializeComponent();
            Callback = callback;
            _isDiscard = false;
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not a Button makes this throw, and the catch below passes that
                // exception to analytics.
                switch ((sender as Button).ClassId)
                {
                    case "1":
                        _isDiscard = true;
                        await CoreAppData.GetInstance.RemovePopupPageMethod(true);
                        break;
                    default:
                        await CoreAppData.GetInstance.RemovePopupPageMethod(true);
                        break;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (_isDiscard)
            {
                // Runs when the page disappears, not on the click; a null callback throws here.
                Callback.Invoke(true);
            }
        }
    }
}
