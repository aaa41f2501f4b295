/*
 * A delete-confirmation popup: tapping a button whose ClassId is not "0" broadcasts a
 * MessagingCenter message with this popup as sender, "DeleteThePost" or "DeleteTheArchivedPost" by
 * the constructor flag, and every tap then closes the popup.
 */
using System;
using jalvoVan.Core.CustomException;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeletePostPopUp : PopupPage
    {

        bool _isDelete = false;
        bool _isActivePost = true;

        /// <summary>
        /// IsActivePost defaults to true, so callers deleting an archived post must pass false.
        /// </summary>
        public DeletePostPopUp(bool IsActivePost = true)
        {
            InitializeComponent();
            _isDelete = false;
            _isActivePost = IsActivePost;
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (sender is Button button)
                {
                    // Any ClassId other than "0", null included, counts as confirming the delete.
                    _isDelete = button.ClassId != "0" ? true : false;
                    if (_isDelete)
                    {
                        if (_isActivePost)
                        {
                            MessagingCenter.Send(this, "DeleteThePost");
                        }
                        else
                        {
                            MessagingCenter.Send(this, "DeleteTheArchivedPost");
                        }
                    }
                }
                // Runs for any tap, so cancelling also dismisses the popup; the returned task is
                // not awaited.
                PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                // The exception is passed on rather than rethrown; if Send throws, PopAsync is
                // skipped and the popup stays open.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
