/*
 * Backs a page that either edits a locker or shares it with people and groups, then posts the
 * result to the locker service. OnNavigatedTo copies the incoming navigation parameters into bound
 * properties and keeps snapshot copies of the starting title, description, notification flag and
 * recipient lists. The property setters then recompute counts and placeholders, and they set
 * IsCheckMarkVisible by comparing the current values against those snapshots. Choosing people or
 * groups navigates to another page, and the chosen lists come back through OnNavigatedTo.
 * DoneEditAction builds a ShareLockerPost, attaches any image bytes held in Croped, and goes back
 * only when the server answers with code 200.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Bulletin.Lockers.Models;
using jalvoVan.Bulletin.Popups;
using jalvoVan.Bulletin.Services;
using jalvoVan.Core;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using System.Net;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;

namespace jalvoVan.Bulletin.Lockers.ViewModels
{
    /// <summary>
    /// The DelegateCommands built in the constructor observe CanNavigate, so setting it to false
    /// disables all of them at once while a post is running.
    /// </summary>
    public class EditLockerViewModel : ViewModelBase
    {
        readonly ILockerServices _lockerServices;
        /// <summary>
        /// Raising PropertyChanged here is what makes Prism re-query CanExecute on every command
        /// that was built with ObservesCanExecute.
        /// </summary>
        public bool CanNavigate
        {
            get { return _canNavigate; }
            set
            {
                _canNavigate = value;
                RaisePropertyChanged("CanNavigate");
            }
        }
        /// <summary>
        /// EditImageCommand toggles this flag, and the gallery and camera actions reset it to false
        /// when they finish, whether they succeed or fail.
        /// </summary>
        public bool IsFABMenuVisible
        {
            get { return _isFABMenuVisible; }
            set
            {
                _isFABMenuVisible = value;
                RaisePropertyChanged("IsFABMenuVisible");
            }
        }
        /// <summary>
        /// LockerDataValidator, LockerSharingValidator and PhotoMethod all write this flag, and
        /// each one overwrites whatever value the others set before it.
        /// </summary>
        public bool IsCheckMarkVisible
        {
            get { return _isCheckMarkVisible; }
            set
            {
                _isCheckMarkVisible = value;
                RaisePropertyChanged("IsCheckMarkVisible");
            }
        }
        /// <summary>
        /// Comes from the "IsEditLocker" navigation parameter. It decides whether DoneEditAction
        /// downloads the existing image and whether the back button asks for confirmation first.
        /// </summary>
        public bool IsEditLocker
        {
            get { return _isEditLocker; }
            set
            {
                _isEditLocker = value;
                RaisePropertyChanged("IsEditLocker");
            }
        }
        public bool IsShareLockerPage
        {
            get { return _isShareLockerPage; }
            set
            {
                _isShareLockerPage = value;
                RaisePropertyChanged("IsShareLockerPage");
            }
        }
        public bool IsLockerImageVisible
        {
            get { return _isLockerImageVisible; }
            set
            {
                _isLockerImageVisible = value;
                RaisePropertyChanged("IsLockerImageVisible");
            }
        }
        public string LockerTitle
        {
            get { return _lockerTitle; }
            set
            {
                _lockerTitle = value;
                RaisePropertyChanged("LockerTitle");
                // The count uses the trimmed text, so a title of "  Tools " gives 5. The validator
                // runs on every change, so the check mark follows each keystroke.
                TitleCount = _lockerTitle.Trim().Length;
                LockerDataValidator();
            }
        }
        public string LockerDescription
        {
            get { return _lockerDescription; }
            set
            {
                // Null is replaced with an empty string, so the Trim calls and the snapshot
                // comparisons always get a string.
                _lockerDescription = value ?? string.Empty;
                RaisePropertyChanged("LockerDescription");
                DescriptionCount = _lockerDescription.Trim().Length;

                // This test uses the raw value rather than the trimmed one, so a description made
                // only of spaces still clears the placeholder.
                if (string.IsNullOrEmpty(value))
                {
                    DescriptionPlaceholder = AppResources.DescriptionOptionalLabel;
                }
                else
                {
                    DescriptionPlaceholder = string.Empty;
                }
                LockerDataValidator();
            }
        }
        public ImageSource LockerImage
        {
            get { return _lockerImage; }
            set
            {
                _lockerImage = value;
                RaisePropertyChanged("LockerImage");
            }
        }
        /// <summary>
        /// Holds the text "true" or "false". Any other value, including an empty string, turns the
        /// switch off.
        /// </summary>
        public string LockerNotificationEnabled
        {
            get { return _lockerNotificationEnabled; }
            set
            {
                _lockerNotificationEnabled = value;
                RaisePropertyChanged("LockerNotificationEnabled");
                // Setting the switch writes "true" or "false" back into the backing field. An
                // incoming "True" therefore ends up stored as "false".
                if (_lockerNotificationEnabled == "true")
                {
                    IsNotificationSwitchToggled = true;
                }
                else
                {
                    IsNotificationSwitchToggled = false;
                }
            }
        }
        public string LockerPeople
        {
            get { return _lockerPeople; }
            set
            {
                // The getter returns the share label in place of an empty list. The raw value is
                // used only for the count below.
                _lockerPeople = string.IsNullOrEmpty(value) ? AppResources.ShareWithPeopleLabel : value;
                RaisePropertyChanged("LockerPeople");

                // A null value only resets the display text; the count and the sharing validator
                // are left as they were.
                if (value != null)
                {
                    if (value == "")
                    {
                        PeopleCount = 0;
                    }
                    else
                    {
                        // Counts the comma-separated entries, so "Ann, Bob" gives 2.
                        PeopleCount = value.Split(',').Length;
                    }

                    LockerSharingValidator();
                }
            }
        }
        public string LockerGroups
        {
            get { return _lockerGroups; }
            set
            {
                // Works the same way as LockerPeople: an empty value shows the groups label, and
                // the count is the number of comma-separated names.
                _lockerGroups = string.IsNullOrEmpty(value) ? AppResources.ShareWithGroupsLabel : value;
                RaisePropertyChanged("LockerGroups");

                if (value != null)
                {
                    if (value == "")
                    {
                        GroupsCount = 0;
                    }
                    else
                    {
                        GroupsCount = value.Split(',').Length;
                    }

                    LockerSharingValidator();
                }
            }
        }
        public int TitleCount
        {
            get { return _titleCount; }
            set
            {
                _titleCount = value;
                RaisePropertyChanged("TitleCount");
            }
        }
        public int DescriptionCount
        {
            get { return _descriptionCount; }
            set
            {
                _descriptionCount = value;
                RaisePropertyChanged("DescriptionCount");
            }
        }
        public int PeopleCount
        {
            get { return _peopleCount; }
            set
            {
                _peopleCount = value;
                RaisePropertyChanged("PeopleCount");
            }
        }
        public int GroupsCount
        {
            get { return _groupsCount; }
            set
            {
                _groupsCount = value;
                RaisePropertyChanged("GroupsCount");
            }
        }
        public string TitlePlaceholder
        {
            get { return _titlePlaceholder; }
            set
            {
                _titlePlaceholder = value;
                RaisePropertyChanged("TitlePlaceholder");
            }
        }
        public string DescriptionPlaceholder
        {
            get { return _descriptionPlaceholder; }
            set
            {
                _descriptionPlaceholder = value;
                RaisePropertyChanged("DescriptionPlaceholder");
            }
        }
        public bool IsNotificationSwitchToggled
        {
            get { return _isNotificationSwitchToggled; }
            set
            {
                // Writes the backing field directly rather than through the
                // LockerNotificationEnabled setter, which avoids the two setters calling each
                // other back and forth.
                _isNotificationSwitchToggled = value;
                RaisePropertyChanged("IsNotificationSwitchToggled");
                if (value)
                {
                    _lockerNotificationEnabled = "true";
                }
                else
                {
                    _lockerNotificationEnabled = "false";
                }
                LockerDataValidator();
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }

        public int MaxTitleCount
        {
            get
            {
                // Parses a resource string. A value in that resource that is not numeric makes
                // Convert.ToInt32 throw a FormatException when this property is read.
                return Convert.ToInt32(AppResources.MaxLockerTitleLength);
            }
        }

        public int MaxDescriptionCount
        {
            get
            {
                return Convert.ToInt32(AppResources.MaxLockerDescriptionLength);
            }
        }

        public int MaxPeopleGroupCount
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Holds the image bytes to upload. PhotoMethod fills it, and DoneEditAction may download
        /// into it; null means no image bytes are sent.
        /// </summary>
        public byte[] Croped { get; set; }

        public ICommand DoneEditLockerCommand { get; set; }
        public ICommand EditImageCommand { get; set; }
        public ICommand TitleEntryFocused { get; set; }
        public ICommand TitleEntryUnfocused { get; set; }
        public ICommand DescriptionEditorFocused { get; set; }
        public ICommand DescriptionEditorUnfocused { get; set; }
        public ICommand SelectPeopleCommand { get; set; }
        public ICommand SelectGroupCommand { get; set; }
        public ICommand GalleryUploadCommand { get; set; }
        public ICommand ImageUploadCommand { get; set; }
        public ICommand BackButtonCommand { get; set; }

        bool _canNavigate = true;
        string _lockerWWID = string.Empty;
        string _lockerTitle = string.Empty;
        string _lockerDescription = string.Empty;
        string _lockerNotificationEnabled = string.Empty;
        string _pageTitle;
        string _lockerImageURI = string.Empty;
        string _lockerPeople = string.Empty;
        string _lockerGroups = string.Empty;
        /// <summary>
        /// Snapshots of the values as they arrived, which LockerDataValidator uses to tell whether
        /// anything has been edited.
        /// </summary>
        string _proxyLockerTitle = string.Empty;
        string _proxyLockerDescription = string.Empty;
        string _proxyLockerNotificationEnabled = string.Empty;
        bool _isFABMenuVisible;
        bool _isCheckMarkVisible;
        bool _isEditLocker;
        bool _isShareLockerPage;
        bool _isLockerImageVisible;
        int _lockerEntityID;
        ImageSource _lockerImage;
        int _titleCount;
        int _descriptionCount;
        int _peopleCount;
        int _groupsCount;
        string _titlePlaceholder = string.Empty;
        string _descriptionPlaceholder = string.Empty;
        bool _isNotificationSwitchToggled;

        /// <summary>
        /// Names and IDs of the chosen people. A copy of this list is handed to the member picker.
        /// </summary>
        List<UserHelperModel> _sharedWithMeta = new List<UserHelperModel>();
        /// <summary>
        /// These two lists are sorted and sent as the recipients of the post.
        /// </summary>
        List<string> _groupsSharedWith = new List<string>();
        List<string> _peopleSharedWithWWID = new List<string>();

        // Clone variables
        List<string> _proxyGroupsSharedWith = new List<string>();
        /// <summary>
        /// UpdateSharingDetails assigns these the same list instances as the live lists.
        /// LockerSharingValidator compares references, so the two only differ after OnNavigatedTo
        /// replaces a live list with the one returned by a picker.
        /// </summary>
        List<string> _proxyPeopleSharedWithWWID = new List<string>();

        public EditLockerViewModel(INavigationService navigationService, ILockerServices lockerServices) : base(navigationService)
        {
            _lockerServices = lockerServices;

            // Because DoneEditAction sets CanNavigate to false at its start, this command cannot
            // be run a second time while a post is in flight.
            DoneEditLockerCommand = new DelegateCommand(async () => await DoneEditAction()).ObservesCanExecute(() => CanNavigate);

            EditImageCommand = new Command(() =>
            {
                IsFABMenuVisible = !IsFABMenuVisible;
            });

            // Changes the Placeholder of Title
            TitleEntryFocused = new Command(() =>
            {
                // The placeholder change is posted to the main thread because it drives a bound UI
                // property.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { TitlePlaceholder = string.Empty; });
            });

            // Changes the Placeholder of Description
            DescriptionEditorFocused = new Command(() =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { DescriptionPlaceholder = string.Empty; });
            });

            // Changes the Placeholder of Title
            TitleEntryUnfocused = new Command(() =>
            {
                // On losing focus, the title label comes back only when the trimmed title is
                // empty.
                if (string.IsNullOrEmpty(LockerTitle.Trim()))
                {
                    TitlePlaceholder = AppResources.LockerTitleLabel;
                }
            });

            // Changes the Placeholder of Description
            DescriptionEditorUnfocused = new Command(() =>
            {
                if (string.IsNullOrEmpty(LockerDescription.Trim()))
                {
                    DescriptionPlaceholder = AppResources.DescriptionOptionalLabel;
                }
            });

            SelectPeopleCommand = new DelegateCommand(async () => await SelectPeopleAction()).ObservesCanExecute(() => CanNavigate);
            SelectGroupCommand = new DelegateCommand(async () => await SelectGroupAction()).ObservesCanExecute(() => CanNavigate);

            GalleryUploadCommand = new DelegateCommand(async () => await GalleryUploadAction()).ObservesCanExecute(() => CanNavigate);

            ImageUploadCommand = new DelegateCommand(async () => await ImageUploadAction()).ObservesCanExecute(() => CanNavigate);

            // A plain Command, so unlike the other commands it stays enabled while CanNavigate is
            // false.
            BackButtonCommand = new Command(BackButtonAction);
        }

        /// <summary>
        /// Reads each key on its own, so a missing key leaves that field at its default. A failed
        /// cast is logged and stops the reading of any keys after it.
        /// </summary>
        void ExtractMyLockerDetails(NavigationParameters parameters)
        {
            try
            {
                if (parameters.ContainsKey("MyLockerEntityID"))
                {
                    _lockerEntityID = (int)parameters["MyLockerEntityID"];
                }
                if (parameters.ContainsKey("MyLockerWWID"))
                {
                    _lockerWWID = (string)parameters["MyLockerWWID"];
                }

                // Each setter here runs a validator before its own snapshot is taken, so
                // IsCheckMarkVisible can be true partway through loading. When
                // PeopleGroupSharedWith is present, the sharing update at the end recomputes the
                // flag with identical snapshot lists, which sets it to false.
                if (parameters.ContainsKey("MyLockerDescription"))
                {
                    LockerDescription = (string)parameters["MyLockerDescription"];

                    // Clone details
                    _proxyLockerDescription = LockerDescription;
                }
                if (parameters.ContainsKey("MyLockerTitle"))
                {
                    LockerTitle = (string)parameters["MyLockerTitle"];

                    // Clone details
                    _proxyLockerTitle = LockerTitle;
                }

                if (parameters.ContainsKey("MyLockerImage"))
                {
                    // The URI is kept even when an image is shown, because DoneEditAction
                    // downloads from it in edit mode.
                    _lockerImageURI = (string)parameters["MyLockerImage"];

                    if (string.IsNullOrEmpty(_lockerImageURI))
                    {
                        IsLockerImageVisible = false;
                    }
                    else
                    {
                        // Relies on the implicit conversion that Xamarin.Forms provides from
                        // string to ImageSource.
                        LockerImage = (string)parameters["MyLockerImage"];
                        IsLockerImageVisible = true;
                    }
                }

                if (parameters.ContainsKey("MyLockerNotification"))
                {
                    LockerNotificationEnabled = (string)parameters["MyLockerNotification"];

                    // Clone details
                    _proxyLockerNotificationEnabled = LockerNotificationEnabled;
                }

                if (parameters.ContainsKey("PeopleGroupSharedWith"))
                {
                    var sharedMeta = (MySharedLockerMeta)parameters["PeopleGroupSharedWith"];

                    UpdateSharingDetails(sharedMeta);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Appends to _sharedWithMeta without clearing it first. The helper models take
        /// ShareduserMobileWWID, while the recipient list takes SharedUserWWID.
        /// </summary>
        void UpdateSharingDetails(MySharedLockerMeta sharedMeta)
        {
            try
            {
                foreach (var member in sharedMeta.UserArray)
                {
                    _sharedWithMeta.Add(new UserHelperModel()
                    {
                        UserName = member.SharedUserName,
                        UserWWID = member.ShareduserMobileWWID
                    });
                }

                // The field now points at sharedMeta's own list, so Sort also reorders that list
                // in place.
                _groupsSharedWith = sharedMeta.GroupArray;
                _groupsSharedWith.Sort();

                _peopleSharedWithWWID = sharedMeta.UserArray.Select(x => x.SharedUserWWID).ToList();
                _peopleSharedWithWWID.Sort();

                // Cloning
                _proxyGroupsSharedWith = _groupsSharedWith;
                _proxyPeopleSharedWithWWID = _peopleSharedWithWWID;

                // Setting these properties runs LockerSharingValidator. Since the snapshot lists
                // are the same instances as the live lists at this point, the check mark is
                // cleared.
                LockerPeople = LockersAppData.Instance.ExtractStringFromList(sharedMeta.UserArray);
                LockerGroups = LockersAppData.Instance.ExtractStringFromList(sharedMeta.GroupArray);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Sets IsBusy and disables the commands before any network work starts, so the user cannot
        /// trigger a second submit while this one runs.
        /// </summary>
        async Task DoneEditAction()
        {
            IsBusy = true;
            CanNavigate = false;
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                else
                {
                    // Prevent recreating a cloned image from server
                    if (IsEditLocker)
                    {
                        // Handles server task nullifying image on full edit
                        if (_lockerImageURI != string.Empty && Croped == null)
                        {
                            var webClient = new WebClient();
                            Croped = await webClient.DownloadDataTaskAsync(_lockerImageURI);
                            webClient.Dispose();
                        }
                    }
                    else
                    {
                        // In share mode the bytes are dropped, and CreateLockerPostObject then
                        // sets the flag to "true".
                        Croped = null;
                    }

                    // Create the Post object
                    CreateLockerPostObject(out ShareLockerPost shareLockerPost);

                    var postResponse = await _lockerServices.ShareMyLocker(shareLockerPost, Croped);

                    // Shows the server's message as a toast whatever the status code is.
                    CoreAppData.GetInstance.InvokeToast(postResponse.Data.Data);

                    // Navigate back on successful upload
                    if (postResponse.Code == 200)
                    {
                        await NavigationService.GoBackAsync();
                    }
                    else
                    {
                        CanNavigate = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CanNavigate = true;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // IsBusy is cleared here on every path, including after navigation and after an
                // exception.
                IsBusy = false;
            }
        }

        void CreateLockerPostObject(out ShareLockerPost shareLockerPost)
        {
            string isShareImage;

            // How the flag is chosen: edit mode with no image gives "false"; edit mode with bytes
            // gives "false"; edit mode with an image but no bytes gives "true"; share mode, where
            // Croped is always null, gives "true".
            if (IsEditLocker && LockerImage == null)
            {
                isShareImage = "false";
            }
            else
            {
                isShareImage = (Croped != null) ? "false" : "true";
            }

            // Title and description are trimmed here, and the recipient lists are the live lists
            // themselves rather than copies.
            shareLockerPost = new ShareLockerPost
            {
                OwnerWWID = _lockerWWID,
                LockerEntityID = _lockerEntityID,
                SharedLockerTitle = LockerTitle.Trim(),
                SharedLockerDesc = LockerDescription.Trim(),
                IsShareLocker = isShareImage,
                IsNotificationEnabled = LockerNotificationEnabled,
                LockerGroupRecipients = _groupsSharedWith,
                LockerRecipients = _peopleSharedWithWWID
            };
        }

        /// <summary>
        /// A blank title always hides the check mark. Otherwise the mark shows when any field
        /// differs from its snapshot. The comparison uses the untrimmed title, so adding a trailing
        /// space counts as a change, while changing a description from "a" to "ab" and back hides
        /// it again.
        /// </summary>
        void LockerDataValidator()
        {
            if (!string.IsNullOrEmpty(LockerTitle.Trim()))
            {
                if ((LockerTitle != _proxyLockerTitle) ||
                    (LockerDescription != _proxyLockerDescription) ||
                    (LockerNotificationEnabled != _proxyLockerNotificationEnabled))
                {
                    IsCheckMarkVisible = true;
                }
                else
                {
                    IsCheckMarkVisible = false;
                }
            }
            else
            {
                IsCheckMarkVisible = false;
            }
        }

        void LockerSharingValidator()
        {
            // These are reference comparisons, not content comparisons. Picking exactly the same
            // people again still returns a new list, which makes the check mark visible.
            if (_peopleSharedWithWWID != _proxyPeopleSharedWithWWID || _groupsSharedWith != _proxyGroupsSharedWith)
            {
                IsCheckMarkVisible = true;
            }
            else
            {
                IsCheckMarkVisible = false;
            }
        }

        async Task SelectPeopleAction()
        {
            // Only the list is copied, so the picker can change its own list without touching
            // _sharedWithMeta until it returns SelectedMembersList.
            List<UserHelperModel> listedMembers = new List<UserHelperModel> (_sharedWithMeta);

            var parameter = new NavigationParameters
            {
                { "SharedMembersList", listedMembers }
            };

            await NavigationService.NavigateAsync(NavigationData.AllMembersPage, parameter);
        }

        async Task SelectGroupAction()
        {
            // Pass the selected names of the groups for selected showing
            if (LockerGroups == AppResources.ShareWithGroupsLabel)
            {
                LockersAppData.Instance.LockerGroupsName = string.Empty;
            }
            else
            {
                LockersAppData.Instance.LockerGroupsName = LockerGroups;
            }

            var parameters = new NavigationParameters()
                    {
                        { "LockerGroupSelector", true }
                    };

            await NavigationService.NavigateAsync(NavigationData.MyGroupsPage, parameters);
        }

        async Task GalleryUploadAction()
        {
            try
            {
                PhotoMethod(await CoreAppData.GetInstance.PickPhotoFromGallery());
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsFABMenuVisible = false;
            }
        }

        void PhotoMethod(byte[] cropedData)
        {
            try
            {
                // A null value, for example from a cancelled pick, keeps the earlier bytes; if
                // there were earlier bytes, the image is rebuilt from them.
                if (cropedData != null)
                {
                    Croped = cropedData;
                }

                if (Croped != null)
                {
                    // The stream factory creates a new MemoryStream each time it is called, so the
                    // image can be loaded more than once.
                    LockerImage = ImageSource.FromStream(() => { return new MemoryStream(Croped); });

                    // Enable post button
                    IsCheckMarkVisible = IsLockerImageVisible = true;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        async Task ImageUploadAction()
        {
            try
            {
                PhotoMethod(await CoreAppData.GetInstance.TakePhotoFromCamera());
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsFABMenuVisible = false;
            }
        }

        public void BackButtonAction()
        {
            if (IsEditLocker)
            {
                // Unsubscribing first stops handlers from piling up when back is pressed more than
                // once. The handler also unsubscribes itself after it has navigated.
                MessagingCenter.Unsubscribe<DiscardPostPopUp>(this, "DiscardEditLockerFlag");
                MessagingCenter.Subscribe<DiscardPostPopUp>(this, "DiscardEditLockerFlag", async (DiscardPostPopUp sender) =>
                {
                    await NavigationService.GoBackAsync();
                    MessagingCenter.Unsubscribe<DiscardPostPopUp>(this, "DiscardEditLockerFlag");
                });

                var popup = new DiscardPostPopUp(AppResources.EditLockerDiscardBody, false);
                PopupNavigation.Instance.PushAsync(popup);
            }
            else
            {
                // Share mode leaves the page directly, without the discard popup.
                NavigationService.GoBackAsync();
            }
        }

        /// <summary>
        /// Runs both on first arrival and on return from the people and group pickers. Only the
        /// keys that are present change any state.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("MyLocker"))
            {
                var isMyLocker = (bool)parameters["MyLocker"];
                if (isMyLocker)
                {
                    ExtractMyLockerDetails(parameters);
                }

                if (parameters.ContainsKey("IsEditLocker"))
                {
                    // LockerTitle is already loaded by the call above, which gives a title such as
                    // "{EditLockerTitle} - Tools".
                    PageTitle = ((bool)parameters["IsEditLocker"]) ? $"{AppResources.EditLockerTitle} - {LockerTitle}" : $"{AppResources.ShareLockerTitle} - {LockerTitle}";
                    IsEditLocker = (bool)parameters["IsEditLocker"];
                    IsShareLockerPage = !IsEditLocker;
                }
            }

            // Navigate from adding a people to sharing
            if (parameters.ContainsKey("SelectedMembersList"))
            {
                // The picker's list replaces the live one, so it is a new instance and
                // LockerSharingValidator reports a change. The recipient IDs are then sorted.
                _sharedWithMeta = (List<UserHelperModel>)parameters["SelectedMembersList"];
                _peopleSharedWithWWID = _sharedWithMeta.Select(x => x.UserWWID).ToList();
                _peopleSharedWithWWID.Sort();

                // The display text is built from user names, while the post itself sends the IDs.
                LockerPeople = LockersAppData.Instance.ExtractStringFromList(_sharedWithMeta.Select(x => x.UserName).ToList());
            }

            if (parameters.ContainsKey("SelectedGroupsList"))
            {
                // The list received from the picker is sorted in place, which also changes the
                // caller's list.
                _groupsSharedWith = (List<string>)parameters["SelectedGroupsList"];
                _groupsSharedWith.Sort();

                LockerGroups = LockersAppData.Instance.ExtractStringFromList(_groupsSharedWith);
            }
        }
    }
}
