/*
 * Backs a screen for editing an existing group: renaming it, replacing its image, removing members
 * and moving on to add members. OnNavigatedTo seeds the state from navigation parameters, and
 * GroupNameChecker holds the last saved name so that OnUpdateGroupAction only calls the service
 * when the entry differs from it. Removal runs in order: ResultSelectedAction highlights a member,
 * DeletePopUpAction stores it in ToRemoveMemberObj and shows a confirmation popup, and
 * DeleteMemberAction sends the request. Image changes pass through ChooseImageAction, a gallery or
 * camera pick, PhotoMethod and UploadGroupImage. Each server call checks connectivity, raises
 * IsBusy and turns the response code into a toast.
 */
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Popups;
using jalvoVan.Core.Services;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Core.ViewModels
{
    /// <summary>
    /// View model whose commands are created once in the constructor and bound by the page; all
    /// server work goes through the injected ICoreServices.
    /// </summary>
    public class EditGroupViewModel : ViewModelBase
    {
        /// <summary>
        /// Used for ExitGroup, which removes members, and for EditGroupApiAsync, which renames the
        /// group or uploads its image.
        /// </summary>
        private readonly ICoreServices _coreServices;
        private int _groupID;
        /// <summary>
        /// Filled from the "Group_Id" navigation parameter and sent as GroupID in every removal and
        /// edit request.
        /// </summary>
        public int _GroupID
        {
            get { return _groupID; }
            set
            {
                if (this._groupID == value)
                    return;

                this._groupID = value;
                OnPropertyChanged();
            }
        }

        private string _GroupNameChecker;
        /// <summary>
        /// Name as last loaded or saved; OnUpdateGroupAction compares the entry against it with
        /// ordinal equality to skip unchanged names, and UpdateGroup refreshes it after a
        /// successful save.
        /// </summary>
        public string GroupNameChecker
        {
            get { return _GroupNameChecker; }
            set
            {
                if (string.Equals(_GroupNameChecker, value, StringComparison.Ordinal))
                    return;

                this._GroupNameChecker = value;
                OnPropertyChanged();
            }
        }

        private EatingGroupMember _PreviousMemberObject;
        /// <summary>
        /// The member tile selected by the previous tap, kept so ResultSelectedAction can reset it
        /// when a different member is tapped.
        /// </summary>
        public EatingGroupMember PreviousMemberObject
        {
            get { return _PreviousMemberObject; }
            set
            {
                if (Equals(this._PreviousMemberObject, value))
                    return;

                this._PreviousMemberObject = value;
                OnPropertyChanged();
            }
        }

        private byte[] _imageAsBytes;
        /// <summary>
        /// Bytes of the last picked image; PhotoMethod keeps the old value when a pick returns
        /// null, and OnUpdateGroupAction also passes these bytes with a name change.
        /// </summary>
        public byte[] imageAsBytes
        {
            get { return _imageAsBytes; }
            set
            {
                if (Equals(_imageAsBytes, value))
                    return;

                _imageAsBytes = value;
                OnPropertyChanged();
            }
        }

        private int _ForTestingFlag;
        /// <summary>
        /// Outcome code set by the actions: 0 at the start of a removal, 1 on success, 101 when the
        /// response is neither success nor server error, 201 for a blank name and 301 for an
        /// unchanged name.
        /// </summary>
        public int ForTestingFlag
        {
            get { return _ForTestingFlag; }
            set {
                if (this._ForTestingFlag == value)
                    return;

                this._ForTestingFlag = value;
                OnPropertyChanged();
            }
        }

        private string _GroupNameEntry;
        /// <summary>
        /// Text of the name entry; it must stay non-null because EntryLengthAction,
        /// OnUpdateGroupAction and AddMembersAction read its Length without a null check.
        /// </summary>
        public string GroupNameEntry
        {
            get { return _GroupNameEntry; }
            set
            {
                if (string.Equals(this._GroupNameEntry, value, StringComparison.Ordinal))
                    return;

                this._GroupNameEntry = value;

                RaisePropertyChanged(nameof(GroupNameEntry));
            }
        }

        private ImageSource _CreateGroupImage;
        /// <summary>
        /// Image shown for the group; set from a resource name, a URI or a stream over the picked
        /// bytes.
        /// </summary>
        public ImageSource CreateGroupImage
        {
            get { return _CreateGroupImage; }
            set
            {
                if (this._CreateGroupImage == value)
                    return;

                this._CreateGroupImage = value;

                RaisePropertyChanged(nameof(CreateGroupImage));
            }
        }

        private string _EntryLength;
        /// <summary>
        /// Counter text in the form "n / 25"; the 25 only appears in the text, and nothing here
        /// limits the entry to that length.
        /// </summary>
        public string EntryLength
        {
            get { return _EntryLength; }
            set
            {
                if (string.Equals(this._EntryLength, value, StringComparison.Ordinal))
                    return;

                this._EntryLength = value;

                RaisePropertyChanged(nameof(EntryLength));
            }
        }

        private ObservableCollection<EatingGroupMember> groupMembers;
        /// <summary>
        /// Members shown on the page, excluding the current user; DeleteMemberSuccess swaps in a
        /// new instance after a removal.
        /// </summary>
        public ObservableCollection<EatingGroupMember> GroupMembers
        {
            get { return groupMembers; }
            set
            {
                if (this.groupMembers == value)
                    return;

                this.groupMembers = value;

                RaisePropertyChanged(nameof(GroupMembers));
            }
        }

        /// <summary>
        /// Member chosen for removal; set by DeletePopUpAction and read by DeleteMemberAction and
        /// DeleteMemberSuccess, so it is null until a removal popup has been shown.
        /// </summary>
        private EatingGroupMember ToRemoveMemberObj;

        /// <summary>
        /// Starts visible; EntryLengthAction hides it while the name is blank and OnNavigatedTo
        /// shows it once a name arrives.
        /// </summary>
        private bool _AddMemberIconVisible = true;

        /// <summary>
        /// Gets or sets a value indicating whether add member icon visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if add member icon visible; otherwise, <c>false</c>.
        /// </value>
        public bool AddMemberIconVisible
        {
            get { return _AddMemberIconVisible; }
            set
            {
                if (this._AddMemberIconVisible == value) return;

                this._AddMemberIconVisible = value;

                RaisePropertyChanged(nameof(AddMemberIconVisible));
            }
        }

        private DelegateCommand _EntryLengthCommand;
        public DelegateCommand EntryLengthCommand
        {
            get { return _EntryLengthCommand; }
            set
            {
                if (Equals(this._EntryLengthCommand, value))
                    return;

                this._EntryLengthCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<EatingGroupMember> _ResultSelectedCommand;
        public DelegateCommand<EatingGroupMember> ResultSelectedCommand
        {
            get { return _ResultSelectedCommand; }
            set
            {
                if (Equals(this._ResultSelectedCommand, value))
                    return;

                this._ResultSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<EatingGroupMember> _DeleteMemberCommand;
        public DelegateCommand<EatingGroupMember> DeleteMemberCommand
        {
            get { return _DeleteMemberCommand; }
            set
            {
                if (Equals(this._DeleteMemberCommand, value))
                    return;

                this._DeleteMemberCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _ChooseImageCommand;
        public DelegateCommand ChooseImageCommand
        {
            get { return _ChooseImageCommand; }
            set
            {
                if (Equals(this._ChooseImageCommand, value))
                    return;

                this._ChooseImageCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _OnUpdateGroupCommand;
        public DelegateCommand OnUpdateGroupCommand
        {
            get { return _OnUpdateGroupCommand; }
            set
            {
                if (Equals(this._OnUpdateGroupCommand, value))
                    return;

                this._OnUpdateGroupCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _AddMembersCommand;
        public DelegateCommand AddMembersCommand
        {
            get { return _AddMembersCommand; }
            set
            {
                if (Equals(this._AddMembersCommand, value))
                    return;

                this._AddMembersCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _ProceedCommand;
        public DelegateCommand ProceedCommand
        {
            get { return _ProceedCommand; }
            set
            {
                if (Equals(this._ProceedCommand, value))
                    return;

                this._ProceedCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Guard that stops a second gallery pick from starting while one is still open; cleared in
        /// PickPhotoFromGallery's finally block.
        /// </summary>
        private bool _isNavigated;
        public EditGroupViewModel(INavigationService navigationService, ICoreServices coreServices) : base(navigationService)
        {
            _coreServices = coreServices;
            // The name and counter are set through their backing fields, so no change notification
            // is raised before the page binds; the empty string keeps later Length reads from
            // failing.
            GroupNameChecker = string.Empty;
            _GroupNameEntry = string.Empty;
            _EntryLength = "0 / 25";
            IsBusy = false;
            EntryLengthCommand = new DelegateCommand(EntryLengthAction);
            ResultSelectedCommand = new DelegateCommand<EatingGroupMember>(ResultSelectedAction);
            // ProceedCommand runs the removal directly without the popup, so it relies on
            // ToRemoveMemberObj having been set earlier.
            ProceedCommand = new DelegateCommand(async () => await DeleteMemberAction());
            ChooseImageCommand = new DelegateCommand(async () => await ChooseImageAction());
            AddMembersCommand = new DelegateCommand(async () => await AddMembersAction());
            OnUpdateGroupCommand = new DelegateCommand(async () => await OnUpdateGroupAction());
            DeleteMemberCommand = new DelegateCommand<EatingGroupMember>(DeletePopUpAction);
            GroupMembers = new ObservableCollection<EatingGroupMember>();
        }
        /// <summary>
        /// Runs on each change of the entry; for " ab " the counter becomes "4 / 25" and the icon
        /// shows, while "   " gives "3 / 25" and hides it because the trimmed text is empty.
        /// </summary>
        public void EntryLengthAction()
        {
            EntryLength = GroupNameEntry.Length.ToString() + " / 25";
            if(GroupNameEntry.Length > 0 && GroupNameEntry.Trim() != String.Empty)
            {
                AddMemberIconVisible = true;
            }
            else
            {
                AddMemberIconVisible = false;
            }
        }

        /// <summary>
        /// Reselect For Member Frame
        /// </summary>
        /// <param name="model"></param>
        public void ResultSelectedAction(EatingGroupMember model)
        {
            try
            {

                // Inner try so that a failure while resetting the previous tile still lets the
                // tapped tile be toggled below.
                try
                {
                    if (PreviousMemberObject != null)
                    {
                        // Only a different member is reset; tapping the same member again falls
                        // through to the toggle, which deselects it.
                        if (PreviousMemberObject.WWID != model.WWID)
                        {
                            PreviousMemberObject.FrameColor = Color.White;
                            PreviousMemberObject.IsFrameSelected = false;
                            // Puts back the image saved in ImageCache when the tile was selected.
                            PreviousMemberObject.MemberImage = PreviousMemberObject.ImageCache;
                            PreviousMemberObject.IsBinVisible = false;
                            PreviousMemberObject = null;
                        }
                    }
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }

                // Toggles the tapped tile: selecting colours the frame, shows the bin icon and
                // saves the current image in ImageCache; deselecting undoes each of these.
                if (!model.IsFrameSelected)
                {
                    model.FrameColor = Color.FromHex("#0071C5");
                    model.IsFrameSelected = true;
                    model.ImageCache = model.MemberImage;
                    model.IsBinVisible = true;
                }
                else
                {
                    model.FrameColor = Color.White;
                    model.IsFrameSelected = false;
                    model.MemberImage = model.ImageCache;
                    model.IsBinVisible = false;
                }

                // Stored even when the tile was just deselected; resetting an already reset tile
                // on the next tap changes nothing visible.
                PreviousMemberObject = model;
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Delete Member from Group PopUp
        /// </summary>
        /// <param name="selectedMember"></param>
        public void DeletePopUpAction(EatingGroupMember selectedMember)
        {
            try
            {
                // Kept in a field because the popup callback receives only a bool, not the member.
                ToRemoveMemberObj = selectedMember;
                // The popup calls back with true to confirm or false to cancel; only true leads to
                // DeleteMemberAction.
                var popup = new RemoveMemberPopUp(selectedMember.Name, async x => await RemoveMemberProceed(x));
                PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// PopUp Operation Selection
        /// </summary>
        /// <returns></returns>
        private async Task RemoveMemberProceed(bool proceed)
        {
            if (proceed)
            {
                await DeleteMemberAction();
            }
        }

        /// <summary>
        /// Delete Member From Group
        /// </summary>
        public async Task DeleteMemberAction()
        {
            // Reset so a test can tell whether this call reached a success (1) or failure (101)
            // branch.
            ForTestingFlag = 0;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    IsBusy = true;

                    // Removal reuses ExitGroup with a one-entry member list holding only the
                    // chosen member's WWID and IsExitGroup set to false.
                    var memberlist = new System.Collections.Generic.List<UpdateMemberWwid>();
                    memberlist.Add(new UpdateMemberWwid
                    {
                        WWID = ToRemoveMemberObj.WWID
                    });

                    UpdateMemberPost member = new UpdateMemberPost
                    {
                        GroupID = _GroupID,
                        MemberList = memberlist,
                        IsExitGroup = false
                    };

                    UpdateMemberPost result = await _coreServices.ExitGroup(member);

                    // Success updates the list; a server error shows the message sent back; any
                    // other code shows a generic failure toast.
                    if (result.Response.Code == HttpResponseCode.Instance.Success)
                    {
                        DeleteMemberSuccess();
                    }
                    else if (result.Response.Code == HttpResponseCode.Instance.InternalServerError)
                    {
                        CoreAppData.GetInstance.InvokeToast(result.Response.Message);
                    }
                    else
                    {
                        ForTestingFlag = 101;
                        CouldntRemoveAlert();
                    }
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }
                finally
                {
                    // Cleared in finally so the busy indicator goes off even when the request
                    // throws.
                    IsBusy = false;
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }

        /// <summary>
        /// Delete Member Success
        /// </summary>
        private void DeleteMemberSuccess()
        {
            ForTestingFlag = 1;
            // Removes the first member whose WWID matches; the break is needed because changing
            // the collection during foreach would throw on the next iteration.
            foreach (var member in GroupMembers)
            {
                if (member.WWID == ToRemoveMemberObj.WWID)
                {
                    GroupMembers.Remove(member);
                    IsBusy = false;
                    CoreAppData.RunDashFromBehind = true;
                    break;
                }
            }
            // Copies the remaining members into a new collection and assigns it, which raises the
            // GroupMembers change; clearing the old instance also empties it for anything else
            // still holding that reference.
            var Temp = new ObservableCollection<EatingGroupMember>(GroupMembers);
            GroupMembers.Clear();
            GroupMembers = Temp;
            // The toast is shown even when no member in the list matched.
            CoreAppData.GetInstance.InvokeToast(ToRemoveMemberObj.Name + ", " + Resources.AppResources.RemovedLowerCase);
        }

        /// <summary>
        /// Couldnt Remove Member Alert
        /// </summary>
        private void CouldntRemoveAlert()
        {
            CoreAppData.GetInstance.InvokeToast(Resources.AppResources.CouldntRemoveMember);
        }

        /// <summary>
        /// Choose Image
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async Task ChooseImageAction()
        {
            // UWP offers only the gallery; other platforms offer camera and gallery.
            var options = new[] { Resources.AppResources.CameraText, Resources.AppResources.GalleryText };

            if (Device.RuntimePlatform == Device.UWP)
            {
                options = new[] { Resources.AppResources.GalleryText };
            }

            // Cancel or dismissal returns a string matching neither case below, so the switch then
            // does nothing.
            var choiceString = await Application.Current.MainPage.DisplayActionSheet(Resources.AppResources.ChooseImageText, Resources.AppResources.CancelText, null, options);

            switch (choiceString)
            {
                case var gallery when gallery == Resources.AppResources.GalleryText:
                    await PickPhotoFromGallery();
                    break;
                case var camera when camera == Resources.AppResources.CameraText:
                    await TakePhotoFromCamera();
                    break;
            }
        }

        /// <summary>
        /// Pick Photo From Gallery
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async Task PickPhotoFromGallery()
        {
            try
            {
                IsBusy = true;
                // A tap that arrives while a pick is in progress skips the pick, though it still
                // clears IsBusy in finally.
                if (!_isNavigated)
                {
                    _isNavigated = true;
                    var cropedData = await CoreAppData.GetInstance.PickPhotoFromGallery();
                    await PhotoMethod(cropedData);
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                _isNavigated = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Shows and uploads the picked image; with a null pick it reuses the earlier bytes, and
        /// with no bytes at all it does nothing.
        /// </summary>
        private async Task PhotoMethod(byte[] cropedData)
        {
            try
            {
                if (cropedData != null)
                {
                    imageAsBytes = cropedData;
                }

                if (imageAsBytes != null)
                {
                    CoreAppData.RunDashFromBehind = true;
                    // The factory opens a new MemoryStream over the field on each call, so the
                    // image can be read again and always reflects the current bytes.
                    CreateGroupImage = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(imageAsBytes);
                    });
                    await UploadGroupImage();
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Take Photo From Camera
        /// </summary>

        [ExcludeFromCodeCoverage]
        private async Task TakePhotoFromCamera()
        {
            try
            {
                var cropedData = await CoreAppData.GetInstance.TakePhotoFromCamera();
                await PhotoMethod(cropedData);
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// On Update Group
        /// </summary>
        public async Task OnUpdateGroupAction()
        {
            // Sends a rename only when the entry differs from the saved name and is not blank;
            // with saved "Lunch" and entry "Lunch " the strings differ, so a request is sent with
            // the trimmed name "Lunch".
            if (GroupNameChecker != GroupNameEntry && GroupNameEntry.Length > 0 && GroupNameEntry.Trim() != String.Empty)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    try
                    {
                        IsBusy = true;

                        // ImageExists is false for a rename, yet the current image bytes are still
                        // passed to the service.
                        EditGroupPost EditGroupPost = new EditGroupPost
                        {
                            GroupID = _GroupID,
                            GroupName = GroupNameEntry.Trim(),
                            ImageExists = false
                        };

                        var result = await _coreServices.EditGroupApiAsync(EditGroupPost, imageAsBytes);
                        UpdateGroup(result);
                    }
                    catch (Exception e)
                    {
                        AnalyticsSingleton.GetInstance.Analyze(e);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            else if (GroupNameEntry.Length == 0 || GroupNameEntry.Trim() == String.Empty)
            {
                ForTestingFlag = 201;
                CoreAppData.GetInstance.InvokeToast(Resources.AppResources.GroupNameCannotBeEmpty);
            }
            else
                ForTestingFlag = 301; // return without change
        }

        /// <summary>
        /// Update Group
        /// </summary>
        /// <param name="result"></param>
        private void UpdateGroup(EditGroupPost result)
        {
            if (result.Response.Code == HttpResponseCode.Instance.Success)
            {
                ForTestingFlag = 1;
                EditGroupSuccess();
                // Records the saved name so that pressing update again without edits takes the 301
                // branch.
                GroupNameChecker = GroupNameEntry;
                CoreAppData.RunDashFromBehind = true;
            }
            else if (result.Response.Code == HttpResponseCode.Instance.InternalServerError)
            {
                ServerErrorAlert(result);
            }
            else
            {
                ForTestingFlag = 101;
                CouldntUpdateGroupName();
            }
        }

        /// <summary>
        /// Edit Group Success
        /// </summary>
        private void EditGroupSuccess()
        {
            CoreAppData.GetInstance.InvokeToast(Resources.AppResources.GroupNameUpdated);
        }

        /// <summary>
        /// Server Error Alert
        /// </summary>
        /// <param name="result"></param>
        private void ServerErrorAlert(EditGroupPost result)
        {
            CoreAppData.GetInstance.InvokeToast(result.Response.Message);
        }

        /// <summary>
        /// Couldnt Update Group Name
        /// </summary>
        private void CouldntUpdateGroupName()
        {
            CoreAppData.GetInstance.InvokeToast(Resources.AppResources.CouldntUpdateGroupName);
        }

        /// <summary>
        /// Upload Group Image
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async Task UploadGroupImage()
        {
            // Called only from PhotoMethod after the bytes are set; OnlyImageUpdate marks the
            // request as an image change, with the current trimmed name sent alongside.
            if (imageAsBytes != null)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    try
                    {
                        IsBusy = true;

                        EditGroupPost EditGroupPost = new EditGroupPost
                        {
                            GroupID = _GroupID,
                            GroupName = GroupNameEntry.Trim(),
                            ImageExists = true,
                            OnlyImageUpdate = true
                        };

                        var result = await _coreServices.EditGroupApiAsync(EditGroupPost, imageAsBytes);
                        if (result.Response.Code == HttpResponseCode.Instance.Success)
                        {
                            ImageUploadedAlert();
                            CoreAppData.RunDashFromBehind = true;
                        }
                        else if (result.Response.Code == HttpResponseCode.Instance.InternalServerError)
                        {
                            ServerErrorAlert(result);
                        }
                        else
                        {
                            CouldntUploadImageAlert();
                        }
                    }
                    catch (Exception e)
                    {
                        AnalyticsSingleton.GetInstance.Analyze(e);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
        }

        /// <summary>
        /// Image Uploaded Alert
        /// </summary>
        private void ImageUploadedAlert()
        {
            CoreAppData.GetInstance.InvokeToast(Resources.AppResources.ImageUploaded);
        }

        /// <summary>
        /// Image Upload
        /// </summary>
        private void CouldntUploadImageAlert()
        {
            CoreAppData.GetInstance.InvokeToast(Resources.AppResources.CouldntUploadImage);
        }

        /// <summary>
        /// Add Member
        /// </summary>
        public async Task AddMembersAction()
        {
            try
            {
                if (GroupNameEntry.Length > 0 && GroupNameEntry.Trim() != String.Empty)
                {

                    NavigationParameters keyValuePairs = new NavigationParameters();
                    // Passes the live GroupMembers instance, not a copy, under the keys
                    // "Group_Members", "Group_ID" and "group_name".
                    keyValuePairs.Add("Group_Members", GroupMembers);
                    keyValuePairs.Add("Group_ID", _GroupID);
                    keyValuePairs.Add("group_name", GroupNameEntry.Trim());

                    await OnUpdateGroupAction();
                    await NavigationService.NavigateAsync(NavigationData.AddMembersPage, keyValuePairs);
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Navigated To
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("Group_Id"))
                _GroupID = (int)parameters["Group_Id"];

            if (parameters.ContainsKey("Group_Name"))
            {
                GroupNameEntry = (string)parameters["Group_Name"];
                // Setting the checker to the loaded name means update does nothing until the user
                // edits it; the counter and icon are set here because EntryLengthAction has not
                // run yet.
                GroupNameChecker = GroupNameEntry;
                EntryLength = GroupNameEntry.Length.ToString() + " / 25";
                AddMemberIconVisible = true;
            }

            if (parameters.ContainsKey("Group_Image"))
            {
                string imageUrl = (string)parameters["Group_Image"];
                // The literal "blank_group.png" is used as a local image name; any other value is
                // parsed as a URI and loaded from there.
                if (imageUrl == "blank_group.png")
                {
                    CreateGroupImage = "blank_group.png";
                }
                else
                {
                    var imageUri = new Uri(imageUrl);
                    CreateGroupImage = ImageSource.FromUri(imageUri);
                }
            }
            if (parameters.ContainsKey("Group_Members"))
            {
                // Members are appended as new objects with their fields copied, leaving out the
                // current user, so selection changes on this page do not alter the caller's
                // instances.
                var list = ((ObservableCollection<EatingGroupMember>)parameters["Group_Members"]);
                foreach (var obj in list)
                {
                    if (obj.WWID != CoreAppData.UserID)
                    {
                        GroupMembers.Add(new EatingGroupMember
                        {
                            AdminFlag = obj.AdminFlag,
                            FrameColor = obj.FrameColor,
                            ImageCache = obj.ImageCache,
                            IsBinVisible = obj.IsBinVisible,
                            IsFrameSelected = obj.IsFrameSelected,
                            MemberImage = obj.MemberImage,
                            MemberImageee = obj.MemberImageee,
                            Name = obj.Name,
                            PreferedTime = obj.PreferedTime,
                            RestaurantChoice = obj.RestaurantChoice,
                            WWID = obj.WWID
                        });
                    }
                }
            }
        }
    }
}
