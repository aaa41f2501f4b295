/*
 * Shows a user's profile picture in a popup and lets them replace it. The constructor displays
 * either a bundled placeholder or a remote image. Edit opens an action sheet. Camera and gallery
 * choices get cropped bytes from CoreAppData, keep them in croped, and hand them to
 * UploadProfilePicture. That method posts the bytes for AppData.UserID and, on a success message,
 * swaps the shown image and broadcasts the server's image value. Browse only opens an external
 * link, and errors are sent to analytics rather than rethrown.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Net.Http;
using Xamarin.Essentials;
using System.IO;
using jalvoVan.Services;
using jalvoVan.Models;
using jalvoVan.Core;
using jalvoVan.Core.Resources;
using jalvoVan.Core.CustomException;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileImagePopup : PopupPage
    {
        /// <summary>
        /// Image read from croped; assigned to fullImage only after the server reports success.
        /// </summary>
        ImageSource _userImage;
        /// <summary>
        /// Blocks a second gallery pick while one is running; always cleared in the finally block.
        /// </summary>
        bool _isNavigated = false;
        IMainServices _mainServices;
        Uri _uri;
        /// <summary>
        /// Last non-null cropped bytes; survives across picks, so a pick that returns null
        /// re-uploads the previous image.
        /// </summary>
        byte[] croped;

        public ProfileImagePopup(string imageURL, IMainServices mainServices)
        {
            InitializeComponent();

            if (imageURL != null)
            {
                // The placeholder name is assigned as a plain string source; any other value must
                // parse as an absolute URI or the constructor throws.
                if (imageURL.Contains("Hamburgur_Profile.png"))
                {
                    fullImage.Source = imageURL;
                    fullImage.Aspect = Aspect.AspectFit;
                }
                else
                {
                    fullImage.Source = ImageSource.FromUri(new Uri(imageURL.ToString()));
                    fullImage.Aspect = Aspect.AspectFit;
                }

            }
            _mainServices = mainServices;
        }


        async void Cancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // Not awaited because this override is synchronous; the popup removal continues
                // after the method returns.
                CoreAppData.GetInstance.RemovePopupPageMethod(false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

            // Returning true stops the platform's default back-navigation, so only the popup is
            // dismissed.
            return true;
        }

        async void Edit_Clicked(object sender, EventArgs e)
        {
            try
            {
                await ChooseImageActionSheet();                
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async Task ChooseImageActionSheet()
        {
            var buttons = new string[] { AppResources.CameraText, AppResources.GalleryText, "Browse" };
            // UWP gets no camera option.
            if (Device.RuntimePlatform == Device.UWP)
            {
                buttons = new string[] { AppResources.GalleryText, "Browse" };
            }
            var action = await Application.Current.MainPage.DisplayActionSheet(AppResources.UploadAvatarHeader, "Cancel", null, buttons);

            // Cases compare against literal English text, not the AppResources values, so a branch
            // runs only when the resource text matches; Cancel or dismissing the sheet matches no
            // case and does nothing.
            switch (action)
            {
                case "From my gallery":
                    await PickPhotoFromGallery();
                    break;
                case "From my camera":
                    await TakePhotoFromCamera();
                    break;
                case "Browse":
                    _uri = new Uri(NavigationData.GoogleImages);
                    await Xamarin.Essentials.Launcher.OpenAsync(_uri);
                    break;
            }
        }

        private async Task PickPhotoFromGallery()
        {
            try
            {
                // If a pick is already in progress, the call returns at once, but the finally
                // block still clears the flag and hides the indicator.
                if (!_isNavigated)
                {
                    CoreAppData.ShowActivityIndicator();
                    _isNavigated = true;
                    byte[] cropedData = await CoreAppData.GetInstance.PickPhotoFromGallery();
                    await PhotoMethod(cropedData);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                _isNavigated = false;
                CoreAppData.HideActivityIndicator();
            }
        }


        private async Task PhotoMethod(byte[] cropedData)
        {
            try
            {
                // A null result (for example, a cancelled pick) leaves the earlier bytes in place
                // instead of clearing them.
                if (cropedData != null)
                {
                    croped = cropedData;
                }

                if (croped != null)
                {
                    // The factory builds a fresh MemoryStream on every read, so the image source
                    // can be loaded more than once.
                    _userImage = ImageSource.FromStream(() => new MemoryStream(croped));
                    await UploadProfilePicture();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }


        private async Task TakePhotoFromCamera()
        {
            try
            {
                CoreAppData.ShowActivityIndicator();

                byte[] cropedData = await CoreAppData.GetInstance.TakePhotoFromCamera();
                await PhotoMethod(cropedData);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                CoreAppData.HideActivityIndicator();
            }
        }


        public async Task UploadProfilePicture()
        {
            try
            {
                CoreAppData.ShowActivityIndicator();

                if (croped != null)
                {
                    ImageUploadBody body = new ImageUploadBody()
                    {
                        wwid = AppData.UserID
                    };

                    var result = await _mainServices.PostImageData(body, croped);
                    // A null response from the service is treated as a failed upload, and no image
                    // is swapped.
                    if (result == null)
                    {
                        await Application.Current.MainPage.DisplayAlert("failed", ":( Image upload failed.", "OK");
                        return;
                    }

                    // Case-insensitive match against the localized success text; any other message
                    // is shown to the user as the failure reason.
                    if (result.Message.ToLower() == AppResources.Success.ToLower())
                    {
                        // Uses the first entry's ProfileImage; if ProfileData is empty, the
                        // ToString call throws and the catch below logs it before the swap and
                        // broadcast.
                        var userProfileImage = result.ProfileData.Select(x => x.ProfileImage).FirstOrDefault().ToString();

                        fullImage.Source = _userImage;
                        CoreAppData.GetInstance.InvokeToast(AppResources.ProfilePicUpdated);
                        // Subscribers get the server's image value, not the local bytes, so other
                        // views can reload the new picture from it.
                        MessagingCenter.Send<ProfileImagePopup, string>(this, "NotifyImageUpload", userProfileImage.ToString());
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("failed", result.Message, "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                CoreAppData.HideActivityIndicator();
            }


        }
    }
}
