/*
 * A yes/no dialog whose caller awaits Show, getting true from the action button and false from
 * cancel. The constructor fills the labels, optionally renames the action button, and widens it
 * per platform for the two discard titles. Both button handlers remove the popup through the
 * shared app data before completing the pending task, and report any exception to analytics. Show
 * must run before a button is pressed, or the choice is not delivered.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Popups
{
    /// <summary>
    /// Custom Pop up class
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomDialogPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// When true, background taps cannot close the popup and the back button answers false.
        /// </summary>
        private bool _isCreateDriver;

        /// <summary>
        /// Stays null until Show runs, so a click before that completes nothing.
        /// </summary>
        private TaskCompletionSource<bool> _taskComplete;

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomDialogPopup(string title, string body, string btnName = null,bool isCreateDriver = false)
        {
            InitializeComponent();

            titleLabel.Text = title;
            bodyLabel.Text = body;

            _isCreateDriver = isCreateDriver;
            customPopUp.CloseWhenBackgroundIsClicked = !_isCreateDriver;

            // Only the two discard dialogs get a wider action button: 110 on Android and iOS, 130
            // on UWP.
            if (title == Core.Resources.AppResources.DiscardDriverTitle || title == Core.Resources.AppResources.DiscardPassengerTitle)
            {
                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                {
                    btnAction.WidthRequest = 110;
                    btnAction.MinimumWidthRequest = 110;

                }
                else if(Device.RuntimePlatform == Device.UWP)
                {
                    btnAction.WidthRequest = 130;
                    btnAction.MinimumWidthRequest = 130;
                }
            }

            if (btnName != null)
            {
                btnAction.Text = btnName;
            }

        }

        private async void ProceedButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The popup is removed before the result is set, so the awaiting caller resumes
                // after the page is gone.
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
                _taskComplete?.SetResult(true);
            }
            catch(Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
                _taskComplete?.SetResult(false);
            }
            catch(Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// show pop up
        /// </summary>
        public async Task<bool> Show()
        {
            // Show does not display the page; it only creates the task that a button or back press
            // completes.
            _taskComplete = new TaskCompletionSource<bool>();
            return await _taskComplete.Task;
        }

        protected override bool OnBackButtonPressed()
        {
            // For other dialogs a back press leaves the pending task unanswered.
            if (_isCreateDriver)
                _taskComplete?.SetResult(false);
            return base.OnBackButtonPressed();
        }
    }
}
