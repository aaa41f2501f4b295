using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

using Prism.Commands;
using Prism.Navigation;
using jalvoVan.Core.ViewModels;
using Prism.Services;
using jalvoVan.Models;
using jalvoVan.Services;
using jalvoVan.Core;
using jalvoVan.Views.Popups;
using Rg.Plugins.Popup.Services;
using System.IO;
using jalvoVan.Core.Resources;

using jalvoVan.Core.Models;

using FFImageLoading.Forms;

namespace jalvoVan.ViewModels
{
    public class FeedBackViewModel : ViewModelBase
    {
        private bool _isFABMenuVisible;
        public bool IsFABMenuVisible
        {
            get => _isFABMenuVisible;
            set => SetProperty(ref _isFABMenuVisible, value);
        }

        private string _feedbackTitle;
        private string _feedbackdesc;
        private string _FeedbackDescPlaceholder;
        private bool _isFeedbackdone;

        private byte[] croped;

        private bool _isUploadPhotoView;
        private bool _isPostImageEnabled;

        private ImageSource _feedbackImage;
        public ImageSource FeedbackImage
        {
            get => _feedbackImage;
            set => SetProperty(ref _feedbackImage, value);
        }
        public bool IsPostImageEnabled
        {
            get => _isPostImageEnabled;
            set => SetProperty(ref _isPostImageEnabled, value);
        }

        public bool IsUploadPhotoView
        {
            get => _isUploadPhotoView;
            set => SetProperty(ref _isUploadPhotoView, value);
        }

        public string FeedbackTitle
        {
            get => _feedbackTitle;
            set => SetProperty(ref _feedbackTitle, value);
        }
        public string FeedbackDesc
        {
            get => _feedbackdesc;
            set
            {
                _feedbackdesc = value;
                EditorCharacterCount = _feedbackdesc.Length.ToString() + " / 3000";
                RaisePropertyChanged(nameof(FeedbackDesc));
            }
        }
        string _EditorCharacterCount = "0 / 3000";
        public string EditorCharacterCount
        {
            get => _EditorCharacterCount;
            set => SetProperty(ref _EditorCharacterCount, value);
        }
        public string FeedbackDescPlaceholder
        {
            get => _FeedbackDescPlaceholder;
            set => SetProperty(ref _FeedbackDescPlaceholder, value);
        }
        public bool IsFeedbackdone
        {
            get => _isFeedbackdone;
            set => SetProperty(ref _isFeedbackdone, value);
        }

        public ICommand BackCommand { get; set; }
        public ICommand FeedbackChanged { get; set; }
        public ICommand FeedBackDoneCommand { get; set; }
        public ICommand ChooseGalleryCommand { get; set; }
        public ICommand TakePictureCommand { get; set; }
        public ICommand TakePictureFABCommand { get; set; }
        public ICommand UploadPictureFABCommand { get; set; }
        public ICommand EditImageCommand { get; set; }
        public ICommand EditorEntryFocused { get; set; }
        public ICommand EditorEntryUnfocused { get; set; }
        public ICommand SelectFeedbackTypeCommand { get; private set; }

        private readonly IMainServices _mainServices;

        private bool _noFeedbackVisibility;
        public bool NoFeedbackVisibility
        {
            get => _noFeedbackVisibility;
            set => SetProperty(ref _noFeedbackVisibility, value);
        }

        bool IsSaveClicked = true;

        private int _feedbackType = -1;

        public string FeedbackTypeLabel
        {
            get => _feedbackTypeLabel;
            set
            {
                _feedbackTypeLabel = value;
                RaisePropertyChanged(nameof(FeedbackTypeLabel));
            }
        }

        private string _feedbackTypeLabel = AppResources.SelectFeedbackType;

        private ObservableCollection<FeedbackEntity> FeedbackTypes = new ObservableCollection<FeedbackEntity>();

        public FeedBackViewModel(INavigationService navigationService, IMainServices mainServices, IPageDialogService pageDialogService) : base(navigationService)
        {
            _mainServices = mainServices;
            FeedbackTitle = AppResources.FeedbackUppercaseLabel;
            FeedbackDescPlaceholder = AppResources.AddYourCommentHere;
            FeedbackDesc = string.Empty;
            IsFeedbackdone = true;
            BackCommand = new Command(BackAction);
            FeedBackDoneCommand = new Command(async () => await FeedbackdoneAction());
            ChooseGalleryCommand = new Command(async () => await PickPhotoFromGallery());
            TakePictureCommand = new Command(async () => await TakePhotoFromCamera());
            TakePictureFABCommand = new Command(async () => await TakePictureFABAction());
            UploadPictureFABCommand = new Command(async () => await UploadPictureFABAction());
            EditImageCommand = new Command(EditImageAction);
            EditorEntryFocused = new Command(EditorEntryFocusAction);
            EditorEntryUnfocused = new Command(EditorEntryUnocusAction);
            FeedbackChanged = new Command(FeedbackChangedAction);
            SelectFeedbackTypeCommand = new Command(SelectFeedbackTypeAction);
            CoreAppData.CanRun = true;
        }

        public async Task GetFeedbackTypes()
        {
            IsBusy = true;

            try
            {
                var res = await _mainServices.GetFeedbackMeta(1);

                if (res == null || res.Response.Data.Count < 1)
                    return;

                FeedbackTypes = new ObservableCollection<FeedbackEntity>(res.Response.Data);
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void SelectFeedbackTypeAction()
        {
            if (IsBusy || FeedbackTypes.Count < 1)
                return;

            MessagingCenter.Unsubscribe<FeedbackPicker>(this, "FeedbackTypeSelectedKey");

            MessagingCenter.Subscribe<FeedbackPicker, FeedbackEntity>(this, "FeedbackTypeSelectedKey", (sender, arg) =>
            {
                MessagingCenter.Unsubscribe<FeedbackPicker>(this, "FeedbackTypeSelectedKey");

                try
                {
                    _feedbackType = arg.ValueId;
                    FeedbackTypeLabel = arg.Value;

                    foreach (var info in FeedbackTypes)
                    {
                        info.IsSelected = info.ValueId == _feedbackType;
                    }
                }
                catch (Exception ex)
                {
                    CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            });

            var popup = new FeedbackPicker(FeedbackTypes);

            PopupNavigation.Instance.PushAsync(popup);
        }

        public void CreateFABsForImagesEdit(object obj)
        {
            try
            {
                var stackLayout = (StackLayout)obj;
                var elementid = stackLayout.ClassId;
                if (elementid == "8")
                {
                    IsFABMenuVisible = !IsFABMenuVisible;
                }
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        public void EditImageAction(object obj)
        {
            CreateFABsForImagesEdit(obj);
        }
        public async Task UploadPictureFABAction()
        {
            await PickPhotoFromGallery();
            IsFABMenuVisible = false;
        }
        public async Task TakePictureFABAction()
        {
            await TakePhotoFromCamera();
            IsFABMenuVisible = false;
        }
        private async Task FeedbackdoneAction()
        {
            try
            {
                if (!CoreAppData.CanRun || !IsSaveClicked)
                    return;

                if (_feedbackType == -1)
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.SelectFeedbackType);
                    return;
                }

                CoreAppData.CanRun = true;

                IsBusy = true;

                IsSaveClicked = false;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    FeedbackiSmartModel entities = new FeedbackiSmartModel
                    {
                        WWID = CoreAppData.UserID,
                        comments = FeedbackDesc,
                        BuildingId = CoreAppData.BuildingId,
                        TenantId = 1,
                        AppFeature = CoreAppData.FeedbackFeatureId,
                        FeedbackType = _feedbackType
                    };

                    if (string.IsNullOrEmpty(entities.comments))
                    {
                        IsSaveClicked = true;
                        CoreAppData.GetInstance.InvokeToast(AppResources.CommentsNotEmpty);
                        return;
                    }

#if DEBUG
                    Console.ForegroundColor = ConsoleColor.DarkGreen;
                    Console.WriteLine("Feedback Post Object:\nWWID: " + entities.WWID + "\nComments: " + entities.comments + "\n" +
                                                            $"BuildingId: {entities.BuildingId}\n" +
                                                            $"TenantId: {entities.TenantId}\n" +
                                                            $"AppFeatureId: {entities.AppFeature}\n" +
                                                            $"FeedbackType: {entities.FeedbackType}\n");
                    Console.ResetColor();
#endif
                    var response = await _mainServices.PostAppFeddbackAsync(entities, croped);

                    if (response.Response.Code == HttpResponseCode.Instance.Success)
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.ThankYouForFeedback);
                        FeedbackDescPlaceholder = AppResources.AddYourCommentHere;
                        if (CoreAppData.IsHamburgerFeedbackClicked)
                            await NavigationService.NavigateAsync(NavigationData.HomePagePath);
                        else
                            await NavigationService.GoBackAsync();
                        FeedbackDesc = string.Empty;
                    }
                    else
                    {
                        IsSaveClicked = true;
                        CoreAppData.GetInstance.InvokeToast(response.Response.Message);
                    }
                }
                else
                {
                    IsSaveClicked = true;
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                IsSaveClicked = true;
                CoreAppData.GetInstance.InvokeToast(AppResources.CouldntSaveFeedback);
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
                CoreAppData.CanRun = true;
            }
        }

        bool _isNavigated;
        async Task PickPhotoFromGallery()
        {
            try
            {
                if (!_isNavigated)
                {
                    IsBusy = _isNavigated = true;
                    var cropedData = await CoreAppData.GetInstance.PickPhotoFromGallery();
                    PhotoMethod(cropedData);
                }
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = _isNavigated = false;
            }
        }
        private void PhotoMethod(byte[] cropedData)
        {
            try
            {
                if (cropedData != null)
                    croped = cropedData;
                if (croped != null)
                {
                    FeedbackImage = ImageSource.FromStream(() => new MemoryStream(croped));
                    IsUploadPhotoView = false;
                    IsPostImageEnabled = true;
                }
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        async Task TakePhotoFromCamera()
        {
            try
            {
                var cropedData = await CoreAppData.GetInstance.TakePhotoFromCamera();
                PhotoMethod(cropedData);
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        private void BackAction(object obj)
        {
            NavigationService.GoBackAsync();
        }


        private void EditorEntryFocusAction()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FeedbackDescPlaceholder = string.Empty;
                NoFeedbackVisibility = false;
            });
        }
        private void EditorEntryUnocusAction()
        {
            if (string.IsNullOrEmpty(FeedbackDesc.Trim()) || string.IsNullOrWhiteSpace(FeedbackDesc.Trim()))
            {
                FeedbackDescPlaceholder = AppResources.AddYourCommentHere;
                NoFeedbackVisibility = true;
            }
            else
                NoFeedbackVisibility = false;
        }
        private void FeedbackChangedAction()
        {
            if (string.IsNullOrEmpty(FeedbackDesc) || string.IsNullOrWhiteSpace(FeedbackDesc))
                NoFeedbackVisibility = true;
            else
                NoFeedbackVisibility = false;
        }
        public async Task BackButtonPressed()
        {
            if (CoreAppData.IsHamburgerFeedbackClicked)
                await NavigationService.NavigateAsync(NavigationData.HomePagePath);
            else
                await NavigationService.GoBackAsync();
        }
    }
}
