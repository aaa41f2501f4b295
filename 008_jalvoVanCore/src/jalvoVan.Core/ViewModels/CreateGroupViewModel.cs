/*
 * Backs the create-group screen. It keeps the typed group name, a length counter and the chosen
 * group image as bindable properties, and exposes three commands for the view. EntryLengthCommand
 * recomputes the counter and decides whether the add-members icon shows, and AddMembersCommand
 * only navigates while that icon is visible, passing the trimmed name, the image source and its
 * bytes. ChooseImageCommand offers camera and gallery through an action sheet, routes the result
 * through PhotoMethod into imageAsBytes and CreateGroupImage, and then ValidateImage switches
 * between showing the image and showing the pick button. The view must run EntryLengthCommand
 * after the name changes, because nothing else here sets AddMemberIconVisible.
 */
#region USING DIRECTIVES

using System;
using System.Threading.Tasks;
using jalvoVan.Core.Base.Services;
using jalvoVan.Core.Resources;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

#endregion USING DIRECTIVES

namespace jalvoVan.Core.ViewModels
{
    /// <summary>
    /// CreateGroup view model class
    /// </summary>
    public class CreateGroupViewModel : ViewModelBase
    {
        #region PRIVATE VARIABLES

        /// <summary>
        /// Raw bytes of the last picked photo, kept so PhotoMethod can rebuild the image source
        /// from them and AddMembersAction can forward them to the next page.
        /// </summary>
        byte[] _imageAsBytes;
        string _GroupNameEntry;
        bool _IsSelectedDisplayVisible;
        string _EntryLength;
        ImageSource _CreateGroupImage;
        string _SearchedText;
        bool _IsCreateButtonEnabled;
        float _CreatButtonOpacity;
        int _PageIndexUpcoming;
        bool _AddMemberIconVisible;
        bool _IsImageVisible;
        bool _IsButtonVisible;
        /// <summary>
        /// Set while the gallery picker is open, so a second gallery request that arrives while the
        /// first is pending does not open another picker.
        /// </summary>
        bool _isNavigated;
        DelegateCommand _EntryLengthCommand;
        DelegateCommand _ChooseImageCommand;
        DelegateCommand _AddMembersCommand;

        #endregion PRIVATE VARIABLES

        #region PUBLIC VARIABLES

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateGroupViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        public CreateGroupViewModel(INavigationService navigationService, IRequestProvider requestProvider, IPageDialogService pageDialogService) : base(navigationService)
        {
            // The empty string converts implicitly to an ImageSource and goes through the setter,
            // so the view gets a change notification. Together with the two visibility values
            // below, the screen starts with the pick button shown and no image.
            CreateGroupImage = "";
            _GroupNameEntry = string.Empty;
            _IsSelectedDisplayVisible = false;
            // Counter text for an empty name, in the same "n / 25" form that EntryLengthAction
            // produces.
            _EntryLength = "0 / 25";
            _IsCreateButtonEnabled = true;
            _CreatButtonOpacity = 1.0f;
            _PageIndexUpcoming = 0;
            _AddMemberIconVisible = false;
            IsImageVisible = false;
            IsButtonVisible = true;

            EntryLengthCommand = new DelegateCommand(EntryLengthAction);
            // The async actions are wrapped in lambdas because DelegateCommand takes a plain
            // delegate, so Execute returns before the image choice or the navigation has finished.
            ChooseImageCommand = new DelegateCommand(async () => await ChooseImageAction());
            AddMembersCommand = new DelegateCommand(async () => await AddMembersAction());
        }

        #endregion PUBLIC VARIABLES

        #region BINDING PROPERTIES

        /// <summary>
        /// Gets/Sets image as bytes
        /// </summary>
        public byte[] imageAsBytes
        {
            get { return _imageAsBytes; }
            set
            {
                // Equals on arrays compares references, so assigning a new array with the same
                // contents still stores it and raises the change.
                if (Equals(_imageAsBytes, value))
                {
                    return;
                }

                _imageAsBytes = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets/Sets Group nmae entry
        /// </summary>
        public string GroupNameEntry
        {
            get => _GroupNameEntry;
            set
            {
                if (string.Equals(_GroupNameEntry, value))
                {
                    return;
                }

                _GroupNameEntry = value;
                RaisePropertyChanged(nameof(GroupNameEntry));
            }
        }

        /// <summary>
        /// Gets/Sets IsSelectedDisplay Visibility property
        /// </summary>
        public bool IsSelectedDisplayVisible
        {
            get => _IsSelectedDisplayVisible;
            set
            {
                if (_IsSelectedDisplayVisible == value)
                {
                    return;
                }

                _IsSelectedDisplayVisible = value;
                RaisePropertyChanged(nameof(IsSelectedDisplayVisible));
            }
        }

        /// <summary>
        /// Gets/Sets entry length
        /// </summary>
        public string EntryLength
        {
            get => _EntryLength;
            set
            {
                if (string.Equals(_EntryLength, value))
                {
                    return;
                }

                _EntryLength = value;
                RaisePropertyChanged(nameof(EntryLength));
            }
        }

        /// <summary>
        /// Gets/Sets Group image of create group
        /// </summary>
        public ImageSource CreateGroupImage
        {
            get => _CreateGroupImage;
            set
            {
                if (Equals(_CreateGroupImage, value))
                {
                    return;
                }

                _CreateGroupImage = value;
                RaisePropertyChanged(nameof(CreateGroupImage));
            }
        }

        /// <summary>
        /// TThe Get/Set properties for Searched text
        /// </summary>
        public string SearchedText
        {
            get => _SearchedText;
            set
            {
                if (string.Equals(_SearchedText, value))
                {
                    return;
                }

                _SearchedText = value;
                RaisePropertyChanged(nameof(SearchedText));
            }
        }

        /// <summary>
        /// Gets/Sets IsCreateButtonEnabled Visibility property
        /// </summary>
        public bool IsCreateButtonEnabled
        {
            get => _IsCreateButtonEnabled;
            set
            {
                if (_IsCreateButtonEnabled == value)
                {
                    return;
                }

                _IsCreateButtonEnabled = value;
                RaisePropertyChanged(nameof(IsCreateButtonEnabled));
            }
        }

        /// <summary>
        /// Gets/Sets CreatButtonOpacity property
        /// </summary>
        public float CreatButtonOpacity
        {
            get => _CreatButtonOpacity;
            set
            {
                if (_CreatButtonOpacity == value)
                {
                    return;
                }

                _CreatButtonOpacity = value;
                RaisePropertyChanged(nameof(CreatButtonOpacity));
            }
        }

        /// <summary>
        /// Gets/Sets PageIndexUpcoming property
        /// </summary>
        public int PageIndexUpcoming
        {
            get => _PageIndexUpcoming;
            set
            {
                if (_PageIndexUpcoming == value)
                {
                    return;
                }

                _PageIndexUpcoming = value;
                RaisePropertyChanged(nameof(PageIndexUpcoming));
            }
        }

        /// <summary>
        /// Gets/Sets AddMemberIconVisible Visibility property
        /// </summary>
        public bool AddMemberIconVisible
        {
            get => _AddMemberIconVisible;
            set
            {
                if (_AddMemberIconVisible == value)
                {
                    return;
                }

                _AddMemberIconVisible = value;
                RaisePropertyChanged(nameof(AddMemberIconVisible));
            }
        }

        /// <summary>
        /// Gets/Sets IsImageVisible property
        /// </summary>
        public bool IsImageVisible
        {
            get => _IsImageVisible;
            set
            {
                if (_IsImageVisible == value)
                {
                    return;
                }

                _IsImageVisible = value;
                RaisePropertyChanged(nameof(IsImageVisible));
            }
        }

        /// <summary>
        /// Gets/Sets IsButtonVisible property
        /// </summary>
        public bool IsButtonVisible
        {
            get => _IsButtonVisible;
            set
            {
                if (_IsButtonVisible == value)
                {
                    return;
                }

                _IsButtonVisible = value;
                RaisePropertyChanged(nameof(IsButtonVisible));
            }
        }

        #endregion BINDING PROPERTIES

        #region BINDING COMMANDS

        /// <summary>
        /// Gets/Sets EntryLength command
        /// </summary>
        public DelegateCommand EntryLengthCommand
        {
            get => _EntryLengthCommand;
            set
            {
                if (Equals(_EntryLengthCommand, value))
                {
                    return;
                }

                _EntryLengthCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets/Sets ChooseImage command
        /// </summary>
        public DelegateCommand ChooseImageCommand
        {
            get => _ChooseImageCommand;
            set
            {
                if (Equals(_ChooseImageCommand, value))
                {
                    return;
                }

                _ChooseImageCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets/Sets AddMembers command
        /// </summary>
        public DelegateCommand AddMembersCommand
        {
            get => _AddMembersCommand;
            set
            {
                if (Equals(_AddMembersCommand, value))
                {
                    return;
                }

                _AddMembersCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion BINDING COMMANDS

        #region PRIVATE METHODS

        /// <summary>
        /// Entry length action
        /// </summary>
        public void EntryLengthAction()
        {
            // Example: a name of "Lunch" gives "5 / 25". The 25 is only shown text, and nothing in
            // this method limits the length of the name.
            EntryLength = GroupNameEntry.Length.ToString() + " / 25";
            
            // A name made only of spaces, such as "   ", has length 3 but trims to empty. The icon
            // then stays hidden, and AddMembersAction will not navigate.
            if (GroupNameEntry.Length > 0 && GroupNameEntry.Trim() != string.Empty)
            {
                AddMemberIconVisible = true;
            }
            else
            {
                AddMemberIconVisible = false;
            }
        }

        /// <summary>
        /// Choose image action
        /// </summary>
        /// <returns>The image action.</returns>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public async Task ChooseImageAction()
        {
            // These are the options shown in the sheet. On UWP the array is replaced so that only
            // the gallery option is offered.
            string[] mainstring = { AppResources.CameraText, AppResources.GalleryText };
            if (Device.RuntimePlatform == Device.UWP)
            {
                mainstring = new string[]{ AppResources.GalleryText };
            }
            var action = await Application.Current.MainPage.DisplayActionSheet(AppResources.ChooseGroupIcon, AppResources.CancelText, null, mainstring);
            // The sheet returns the text of the tapped option. Cancel matches neither case, and a
            // null result fails the string type pattern, so in both cases the current image is
            // left as it is.
            switch (action)
            {
                case string g when g == AppResources.GalleryText:
                    await PickPhotoFromGallery();
                    break;
                case string c when c == AppResources.CameraText:
                    await TakePhotoFromCamera();
                    break;
            }
        }

        /// <summary>
        /// Picks the photo from gallery.
        /// </summary>
        /// <returns>The photo from gallery.</returns>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        async Task PickPhotoFromGallery()
        {
            try
            {
                // While a pick is pending, a new call skips the picker and goes straight to the
                // finally block.
                if (!_isNavigated)
                {
                    _isNavigated = true;
                    var Image = await CoreAppData.GetInstance.PickPhotoFromGallery();
                    PhotoMethod(Image);
                }
            }
            catch (Exception ex)
            {
                // A failed pick clears the image, so ValidateImage in the finally block shows the
                // pick button again.
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                CreateGroupImage = null;
            }
            finally
            {
                ValidateImage();
                // The flag is reset after ValidateImage so that the next request can open the
                // picker, whether the pick succeeded or failed.
                _isNavigated = false;
            }
        }

        /// <summary>
        /// Photos the method.
        /// </summary>
        /// <param name="cropedData">Croped data.</param>
        void PhotoMethod(byte[] cropedData)
        {
            try
            {
                // A null result, such as from a cancelled pick, leaves the earlier bytes in place,
                // so the previously chosen image stays selected.
                if (cropedData != null)
                    imageAsBytes = cropedData;

                if (imageAsBytes != null)
                {
                    // The factory reads imageAsBytes at the time the image loads and builds a
                    // fresh MemoryStream for each load, so no stream is read twice.
                    CreateGroupImage = ImageSource.FromStream(() => new System.IO.MemoryStream(imageAsBytes));
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged, and CreateGroupImage keeps whatever value it had
                // before.
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Takes the photo from camera.
        /// </summary>
        /// <returns>The photo from camera.</returns>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        async Task TakePhotoFromCamera()
        {
            // Unlike the gallery path, this one neither checks nor sets _isNavigated. A failure
            // clears the image so that ValidateImage shows the pick button.
            try
            {
                var Image = await CoreAppData.GetInstance.TakePhotoFromCamera();
                PhotoMethod(Image);
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                CreateGroupImage = null;
            }
            finally
            {
                ValidateImage();
            }
        }

        /// <summary>
        /// Add Members action
        /// </summary>
        public async Task AddMembersAction()
        {
            // AddMemberIconVisible also serves as the check on the name: it is true only after
            // EntryLengthAction has seen a non-blank name.
            if (AddMemberIconVisible)
            {
                NavigationParameters obj = new NavigationParameters();
                // The name is trimmed, so "  Lunch " arrives as "Lunch". The next page gets both
                // the displayable source and the raw bytes.
                obj.Add("group_name", GroupNameEntry.Trim());
                obj.Add("group_image", CreateGroupImage);
                obj.Add("image_byte", imageAsBytes);
                await NavigationService.NavigateAsync(NavigationData.AddMembersPage, obj);
            }
        }

        /// <summary>
        /// Chooses between showing the picked image and showing the pick button. Exactly one of the
        /// two is visible after each call.
        /// </summary>
        void ValidateImage()
        {
            if (CreateGroupImage != null)
            {
                // A source whose text form equals either of the two fixed strings below is treated
                // as no image, the same as null.
                var imageSource = CreateGroupImage.ToString();
                if (imageSource == "File: Assets\\.png" || imageSource == "File: ")
                {
                    IsImageVisible = false;
                    IsButtonVisible = true;
                }
                else
                {
                    IsImageVisible = true;
                    IsButtonVisible = false;
                }
            }
            else
            {
                IsImageVisible = false;
                IsButtonVisible = true;
            }
        }

        #endregion PRIVATE METHODS
    }
}
