/*
 * Drives a page for creating a service request or editing an existing one. The user picks a task
 * from a list loaded through IServicesListService, types a title, description and location, and
 * may attach a photo from the camera or the gallery. OnNavigatingTo resets the submit guard and
 * loads the task list. When the navigation parameters carry an issue list plus an EditPage entry,
 * it fills the fields from the matching issue and locks title, location and task choice. Focus,
 * unfocus and text-change commands from the view keep placeholders, counters and the submit
 * button's state in step with what has been entered. Submitting builds a
 * CreateOrEditReportIssueModel, validates it and posts it with the image bytes, then navigates on
 * success; the shared _isRegisterCalled flag blocks repeated submits until a failure or the next
 * navigation clears it.
 */
using jalvoVan.Core;
using jalvoVan.Core.Resources;
using jalvoVan.Services.Models;
using static jalvoVan.Services.Models.Issues;
using jalvoVan.Services.Popups;
using jalvoVan.Services.Services;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Services.ViewModels
{

    /// <summary>
    /// Every command reads and writes the same view-model state. Most handlers recompute the submit
    /// button from the same three inputs: a non-empty description, a non-empty location, and a task
    /// other than the placeholder label.
    /// </summary>
    public class ReportIssuesPageViewModel : Core.ViewModels.ViewModelBase
    {
        /// <summary>
        /// Supplies the task list and posts created or edited issues.
        /// </summary>
        private readonly IServicesListService _ServicesListService;

        /// <summary>
        /// Absolute navigation path used on UWP when the user confirms discarding. It is set for an
        /// edited open issue or from a NewServiceRequest parameter.
        /// </summary>
        public string PreviousPage { get; set; }

        /// <summary>
        /// Starts with the submit button dimmed and hidden and both empty-field warnings off.
        /// Commands are built here so they exist before the view binds to them.
        /// </summary>
        public ReportIssuesPageViewModel(INavigationService navigationService, IServicesListService servicesListService) : base(navigationService)
        {
            CreateIssueDoneButtonOpacity = 0.5;
            IsCreateIssueDoneVisible = false;
            _ServicesListService = servicesListService;
            SelectedTaskId = AppResources.EmptyTaskID;
            NoDescriptionVisibility = false;
            IsEmptyLocationVisible = false;
            CommandsInitialization();
        }

        /// <summary>
        /// Id of the issue being edited, kept as the string from the SelectedItemID parameter.
        /// IssueRegisterDoneAction converts it to decide between edit and create.
        /// </summary>
        public string issueId { get; set; }
        /// <summary>
        /// Issue lists passed in by the caller, filled only in edit mode. Check_Edit_OpenIssue
        /// searches them to find the item being edited.
        /// </summary>
        public ObservableCollection<ReportIssueListModel> OpenIssues { get; set; }
        public ObservableCollection<ReportIssueListModel> ClosedIssues { get; set; }
        /// <summary>
        /// The empty-image placeholder shows until a photo or an existing image is set. The task
        /// frame starts visible and is hidden by any task selection.
        /// </summary>
        private bool _isVisibleImageEmptyView = true, _isissueframevisibility = true;

        /// <summary>
        /// Holds the placeholder label until a task is chosen. Throughout the class, a value equal
        /// to AppResources.ServiceTypeLabel means no task is selected.
        /// </summary>
        private string _selectedTask = AppResources.ServiceTypeLabel;
        bool _noDescriptionVisibility = false;
        /// <summary>
        /// Shows the empty-description warning. The description unfocus and length handlers set it
        /// when the text is empty or only whitespace.
        /// </summary>
        public bool NoDescriptionVisibility
        {
            get { return _noDescriptionVisibility; }
            set { SetProperty(ref _noDescriptionVisibility, value); }
        }

        bool _isEmptyLocationVisible = false;
        /// <summary>
        /// Shows the empty-location warning. It is raised on unfocus or text change when the
        /// location is empty or whitespace.
        /// </summary>
        public bool IsEmptyLocationVisible
        {
            get { return _isEmptyLocationVisible; }
            set { SetProperty(ref _isEmptyLocationVisible, value); }
        }
        /// <summary>
        /// Backing value of SelectedTaskColor. The getter overwrites it on every read, so a value
        /// assigned through the setter does not persist.
        /// </summary>
        private string _selectedTaskColor = "#252525";
        private float _LayoutOpacity = 1f;
        private string _reportIssueTitle = AppResources.OpenServiceRequest;
        private string _locationPlaceholder = AppResources.IssueLocationLabel;
        /// <summary>
        /// Matches the dimmed state set in the constructor. Handlers use 1 for an active button and
        /// 0.5 for a dimmed one.
        /// </summary>
        private double _createIssueDoneButtonOpacity = 0.5;
        /// <summary>
        /// Read by the can-execute delegate of IssueRegisterDoneCommand. CallCreateIssueAPI sets it
        /// to false through CanIssueDoneAction.
        /// </summary>
        private bool _canIssueRegister = true;
        /// <summary>
        /// All three are turned off together in edit mode, so the title, location and task cannot
        /// be changed.
        /// </summary>
        private bool _isEnableTitle = true, _isEnableLocation = true, _isEnableTaskList = true;
        public string ReportIssueTitle
        {
            get { return _reportIssueTitle; }
            set { SetProperty(ref _reportIssueTitle, value); }
        }

        bool _isIssueLocationVisible = false;
        /// <summary>
        /// Shows the floating location label. It is true while the location entry has focus or
        /// holds text, and it is always set in edit mode.
        /// </summary>
        public bool IsIssueLocationVisible
        {
            get { return _isIssueLocationVisible; }
            set { SetProperty(ref _isIssueLocationVisible, value); }
        }
        bool _isVisibleAlertText = false;
        public bool IsVisibleAlertText
        {
            get { return _isVisibleAlertText; }
            set { SetProperty(ref _isVisibleAlertText, value); }
        }
        private string _TitleEntry = string.Empty;
        private string _TitlePlaceholder = AppResources.TitleLabel;
        /// <summary>
        /// Counter strings in the form "used / limit". The displayed limits are 50 for the title,
        /// 500 for the description and 100 for the location.
        /// </summary>
        private string _TitleCount = "0 / 50";
        private string _TextCount = "0 / 500";
        private string _LocationTextCount = "0 / 100";
        private string _DescriptionPlaceholder = AppResources.ServiceRequestDescriptionLabel;
        private string _DescriptionEntry = string.Empty;
        private ImageSource _issueImage;
        private string _statusOfIssue;
        private string _vendorID;
        private int _issueID;
        private string _statusDisplay;
        /// <summary>
        /// Remote URL of the issue's existing image, taken from the Imagedata parameter.
        /// CreateOrEditIssueAPI downloads it when no local bytes are held.
        /// </summary>
        string imageUrl;
        private bool _isVisibleIssueImageView;
        private bool _isVisibleMapView;
        /// <summary>
        /// Selected task and asset ids. Lookups in TaskList match a task by this pair, not by the
        /// task id alone.
        /// </summary>
        string _selectedTaskId;
        string _selectedAssetId;
        bool _isFABMenuVisible;
        List<ReportIssueCategoryListModel> _categories;
        List<TaskDetails> _taskDetails;
        /// <summary>
        /// Issue type copied from the matched TaskDetails by GetIssueTypeBasedSelectedTask and sent
        /// with the request.
        /// </summary>
        private int _typeOfIssue;
        private bool _isCreateIssueDoneVisible;
        private string _locationOfService;
        private bool _TitleLabelVisibility = false;
        /// <summary>
        /// _isNavigated blocks a second gallery pick while one is already open.
        /// </summary>
        private bool _DescriptionsLabel = false, _isNavigated = false;
        /// <summary>
        /// IsTextEdit marks edit mode for enableSubmitButton. IsSelected caches whether a real task
        /// is chosen. IsDescValid makes the first description check only dim the button.
        /// </summary>
        private bool IsTextEdit = false, IsSelected = false, IsDescValid = false;
        /// <summary>
        /// Image bytes from the camera, the gallery or the edit parameters. They back the
        /// IssueImage preview and are posted with the request.
        /// </summary>
        byte[] croped;

        /// <summary>
        /// Uses a plain field plus an explicit notification, so every assignment raises
        /// PropertyChanged, even when the value does not change.
        /// </summary>
        public bool IsCreateIssueDoneVisible
        {
            get { return _isCreateIssueDoneVisible; }
            set { _isCreateIssueDoneVisible = value;
                RaisePropertyChanged(nameof(IsCreateIssueDoneVisible));
            }
        }
        public float LayoutOpacity
        {
            get { return _LayoutOpacity; }
            set { _LayoutOpacity = value;
                RaisePropertyChanged(nameof(LayoutOpacity));
            }
        }
        /// <summary>
        /// Reading this property has a side effect. When the description or location is empty, it
        /// dims and hides the submit button, so any binding refresh of the task label also enforces
        /// that rule.
        /// </summary>
        public string SelectedTask
        {
            get
            {
                if(String.IsNullOrEmpty(DescriptionEntry) || String.IsNullOrEmpty(LocationOfService))
                {
                    CreateIssueDoneButtonOpacity = 0.5;
                    IsCreateIssueDoneVisible = false;
                }
                return _selectedTask;
            }
            // Any new task hides the task selection frame. The extra notification repeats the one
            // SetProperty raises when the value changes.
            set { SetProperty(ref _selectedTask, value);
                IsIssueFrameVisibility = false;
                RaisePropertyChanged(nameof(SelectedTask));
            }
        }
        public string SelectedTaskId
        {
            get
            {
                return _selectedTaskId;
            }
            set
            {
                // Setting the task id also closes the task frame, as setting SelectedTask does.
                SetProperty(ref _selectedTaskId, value);
                IsIssueFrameVisibility = false;
            }
        }
        public string SelectedAssetId
        {
            get
            {
                return _selectedAssetId;
            }
            set
            {
                // Setting the asset id closes the task frame as well, since the id pair is only
                // chosen from that frame.
                SetProperty(ref _selectedAssetId, value);
                IsIssueFrameVisibility = false;
            }
        }


        public int TypeOfIssue
        {
            get { return _typeOfIssue; }
            set { SetProperty(ref _typeOfIssue, value); }
        }


        /// <summary>
        /// The colour is worked out on each read. With the task list enabled, it is #BBBBBB while
        /// the placeholder label shows and #252525 once a task is chosen. With the list disabled,
        /// as in edit mode, it is always #BBBBBB.
        /// </summary>
        public string SelectedTaskColor
        {
            get
            {
                if (IsEnableTaskList)
                {
                    if(_selectedTask == AppResources.ServiceTypeLabel)
                    {
                        _selectedTaskColor = "#BBBBBB";
                    }
                    else
                    {
                        _selectedTaskColor = "#252525";
                    }
                }
                else
                {
                    _selectedTaskColor = "#BBBBBB";
                }
                return _selectedTaskColor;
            }
            set
            {
                // A set only raises notification; the value read back still follows the rules
                // above. For example, the #555555 assigned by OnIssueSelectedAction reads back as
                // #252525 once a real task is chosen.
                SetProperty(ref _selectedTaskColor, value);
                RaisePropertyChanged(nameof(SelectedTaskColor));
            }
        }
        public bool IsIssueFrameVisibility
        {
            get { return _isissueframevisibility; }
            set { SetProperty(ref _isissueframevisibility, value); }
        }

        public string TextCount
        {
            get { return _TextCount; }
            set { _TextCount = value;
                RaisePropertyChanged(nameof(TextCount));
            }
        }

        public string LocationTextCount
        {
            get { return _LocationTextCount; }
            set
            {
                _LocationTextCount = value;
                RaisePropertyChanged(nameof(LocationTextCount));
            }
        }
        /// <summary>
        /// The setter updates the counter on every set: 37 characters give TextCount "37 / 500".
        /// Setting null throws, because Length is read before the notification.
        /// </summary>
        public string DescriptionEntry
        {
            get
            {
                return _DescriptionEntry;

            }
            set
            {
                _DescriptionEntry = value;
                TextCount = _DescriptionEntry.Length.ToString() + " / 500";
                RaisePropertyChanged(nameof(DescriptionEntry));

            }
        }
        public string DescriptionPlaceholder
        {
            get { return _DescriptionPlaceholder; }
            set { _DescriptionPlaceholder = value;
                RaisePropertyChanged(nameof(DescriptionPlaceholder));
            }
        }

        public bool DescriptionLabel
        {
            get { return _DescriptionsLabel; }
            set { _DescriptionsLabel = value;
                RaisePropertyChanged(nameof(DescriptionLabel));
            }
        }

        /// <summary>
        /// The counter is kept in step with the text here: a 12-character location gives "12 /
        /// 100". A null value throws on the Length read.
        /// </summary>
        public string LocationOfService
        {
            get
            {
                return _locationOfService;
            }
            set
            {
                _locationOfService = value;
                LocationTextCount = _locationOfService.Length.ToString() + " / 100";
                RaisePropertyChanged(nameof(LocationOfService));
            }
        }

        public string TitleCount
        {
            get { return _TitleCount; }
            set { _TitleCount = value;
                RaisePropertyChanged(nameof(TitleCount));
            }
        }

        /// <summary>
        /// Unlike description and location, the title counter is not updated in this setter.
        /// EntryLengthCommandAction recomputes TitleCount.
        /// </summary>
        public string TitleEntry
        {
            get
            {
                return _TitleEntry;
            }
            set
            {
                _TitleEntry = value;
                RaisePropertyChanged(nameof(TitleEntry));
            }
        }
        public string TitlePlaceholder
        {
            get { return _TitlePlaceholder; }
            set { _TitlePlaceholder = value;
                RaisePropertyChanged(nameof(TitlePlaceholder));
            }
        }
        public bool TitleLabelVisibility
        {
            get { return _TitleLabelVisibility; }
            set { _TitleLabelVisibility = value;
                RaisePropertyChanged(nameof(TitleLabelVisibility));
            }
        }

        /// <summary>
        /// Preview image. It comes from a memory stream over croped, or from the remote URL in edit
        /// mode.
        /// </summary>
        public ImageSource IssueImage
        {
            get
            {
                return _issueImage;
            }
            set
            {
                SetProperty(ref _issueImage, value);
            }
        }
        public string StatusDisplay
        {
            get
            {
                return _statusDisplay;
            }
            set
            {
                SetProperty(ref _statusDisplay, value);
            }
        }
        /// <summary>
        /// In edit mode this ends up holding the item's StatusShow value.
        /// </summary>
        public string StatusOfIssue
        {
            get
            {
                return _statusOfIssue;
            }
            set
            {
                SetProperty(ref _statusOfIssue, value);
            }
        }

        public string VendorID
        {
            get
            {
                return _vendorID;
            }
            set
            {
                SetProperty(ref _vendorID, value);
            }
        }

        public int IssueID
        {
            get
            {
                return _issueID;
            }
            set
            {
                SetProperty(ref _issueID, value);
            }
        }
        public bool IsVisibleImageEmptyView
        {
            get { return _isVisibleImageEmptyView; }
            set { SetProperty(ref _isVisibleImageEmptyView, value); }
        }

        public bool IsVisibleIssueImageView
        {
            get { return _isVisibleIssueImageView; }
            set { SetProperty(ref _isVisibleIssueImageView, value); }
        }
        public bool IsVisibleMapView
        {
            get { return _isVisibleMapView; }
            set { SetProperty(ref _isVisibleMapView, value); }
        }
        public bool IsFABMenuVisible
        {
            get { return _isFABMenuVisible; }
            set { SetProperty(ref _isFABMenuVisible, value); }
        }
        /// <summary>
        /// Tasks loaded by GetCategories. The lookup helpers iterate this list and repaint each
        /// item's selection colours as they go.
        /// </summary>
        public List<TaskDetails> TaskList
        {
            get { return _taskDetails; }
            set { SetProperty(ref _taskDetails, value); }
        }

        public List<ReportIssueCategoryListModel> Categories
        {
            get { return _categories; }
            set { SetProperty(ref _categories, value); }
        }


        public string LocationPlaceholder { get => _locationPlaceholder; set => SetProperty(ref _locationPlaceholder, value); }



        public double CreateIssueDoneButtonOpacity { get => _createIssueDoneButtonOpacity; set => SetProperty(ref _createIssueDoneButtonOpacity, value); }

        public bool IsEnableTitle { get => _isEnableTitle; set => SetProperty(ref _isEnableTitle, value); }
        public bool IsEnableLocation { get => _isEnableLocation; set => SetProperty(ref _isEnableLocation, value); }
        /// <summary>
        /// SelectedTaskColor reads this flag when it computes its colour. The setter raises the
        /// change notification a second time after SetProperty.
        /// </summary>
        public bool IsEnableTaskList { get => _isEnableTaskList; set { SetProperty(ref _isEnableTaskList, value); RaisePropertyChanged(nameof(IsEnableTaskList)); } }

        public List<IssueOptions> IssueCategory { get; set; } = new List<IssueOptions>();
        public bool Visibility { get; set; } = true;


        /// <summary>
        /// Maps each view event to its handler. The picture commands wrap async methods in lambdas,
        /// and those methods catch and log their own exceptions.
        /// </summary>
        private void CommandsInitialization()
        {
            ChooseGalleryCommand = new Command(async () => { await ChooseGalleryAction(); });
            TakePictureCommand = new Command(async () => { await TakePictureAction(); });
            BackCommand = new Command(BackAction);
            IssuePopUpCloseCommand = new Command<string>(IssueClosePopup);
            EntryLengthCommand = new Prism.Commands.DelegateCommand(EntryLengthCommandAction);
            FocusChangeTitle = new Prism.Commands.DelegateCommand(FocusChangeTitleAction);
            UnfocusChangeTitle = new Prism.Commands.DelegateCommand(UnfocusChangeTitleAction);
            DescriptionEntryLength = new Prism.Commands.DelegateCommand(DescriptionEntryLengthAction);
            FocusChange = new Prism.Commands.DelegateCommand(FocusChangeAction);
            UnfocusChange = new Prism.Commands.DelegateCommand(UnfocusChangeAction);
            OnIssueSelectedCommand = new Prism.Commands.DelegateCommand<TaskDetails>(OnIssueSelectedAction);
            TakePictureFABCommand = new Command(async () => await TakePictureFABAction());
            UploadPictureFABCommand = new Command(async () => await UploadPictureFABAction());
            EditImageCommand = new Command(EditImageAction);
            LocationEntryFocused = new Command(LocationEntryFocusedAction);
            LoationEntryUnfocused = new Command(LoationEntryUnfocusedAction);
            IssueLocationEntryTextChanged = new Command(IssueLocationEntryTextChangedAction);
            FocusLocation = new Command(FocusLocationAction);
            UnfocusLocation = new Command(UnfocusLocationAction);
        }

        /// <summary>
        /// Loads the task list when online, passing an empty string as the argument. Outside edit
        /// mode, the first task is selected at once, so a new request starts with a task chosen. In
        /// edit mode, the task comes later from the edited issue. When offline, the shared
        /// no-connectivity alert is shown. Any exception is logged and clears IsBusy.
        /// </summary>
        public async Task GetCategories(NavigationParameters keyValues)
        {
            try
            {
                if (!IsBusy) IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    ReportIssueTaskListModel model = await _ServicesListService.GetReportIssueTaskListModelAsync(string.Empty);
                    // Copies Data into a new list, so TaskList does not share the response's
                    // collection.
                    TaskList = new List<TaskDetails>(model.ResponseOfTasks.Data);
                    if (TaskList != null && TaskList.Count > 0 && !keyValues.ContainsKey("EditPage"))
                    {
                        // The EditPage check stops this automatic choice from briefly replacing
                        // the edited issue's task.
                        OnIssueSelectedAction(TaskList[0]);
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }


        /// <summary>
        /// A two-phase check. While IsDescValid is false, the call only dims the button and arms
        /// the flag, so the first call never enables submit. Later calls enable the button only
        /// when the description and location are non-empty and a real task is selected.
        /// FocusChangeAction also arms the flag, so after the description entry has had focus the
        /// full check runs on the first change.
        /// </summary>
        public void Check_CreateAndEdit_Validation_For_Description()
        {
            if (!IsDescValid)
            {
                CreateIssueDoneButtonOpacity = 0.5;
                IsCreateIssueDoneVisible = false;
                IsDescValid = true;
            }
            else
            {
                IsSelected = !String.IsNullOrEmpty(SelectedTask) && SelectedTask != AppResources.ServiceTypeLabel;
                if (!String.IsNullOrEmpty(DescriptionEntry) && !String.IsNullOrEmpty(LocationOfService) && IsSelected)
                {
                    CreateIssueDoneButtonOpacity = 1;
                    IsCreateIssueDoneVisible = true;
                }
                else
                {
                    CreateIssueDoneButtonOpacity = 0.5;
                    IsCreateIssueDoneVisible = false;
                }
            }

        }

        /// <summary>
        /// On leaving the description entry, empty or whitespace text brings back the placeholder,
        /// hides the floating label and shows the warning. Otherwise the label stays and the
        /// warning clears.
        /// </summary>
        private void UnfocusChangeAction()
        {
            if (string.IsNullOrEmpty(DescriptionEntry) || string.IsNullOrWhiteSpace(DescriptionEntry))
            {
                DescriptionLabel = false;
                DescriptionPlaceholder = AppResources.ServiceRequestDescriptionLabel;
                NoDescriptionVisibility = true;
            }
            else
            {
                DescriptionLabel = true;
                NoDescriptionVisibility = false;
            }
        }

        /// <summary>
        /// Runs on the main thread because it changes bound properties from a focus event. Clearing
        /// the placeholder lets the floating label take its place. Arming IsDescValid makes the
        /// next length check apply the full submit rule.
        /// </summary>
        private void FocusChangeAction()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DescriptionLabel = true;
                DescriptionPlaceholder = string.Empty;
                IsDescValid = true;
                NoDescriptionVisibility = false;
            });
        }

        /// <summary>
        /// Called on each change to the description text. It re-checks submit, rewrites the counter
        /// only for non-blank text, and toggles the empty warning. For blank text, TextCount keeps
        /// what the setter wrote, for example "0 / 500" after clearing.
        /// </summary>
        private void DescriptionEntryLengthAction()
        {
            Check_CreateAndEdit_Validation_For_Description();
            if (DescriptionEntry.Length > 0 && DescriptionEntry != null && DescriptionEntry != string.Empty && !string.IsNullOrEmpty(DescriptionEntry) && !string.IsNullOrWhiteSpace(DescriptionEntry))
            {
                TextCount = DescriptionEntry.Length.ToString() + " / 500";
            }
            if (string.IsNullOrEmpty(DescriptionEntry) || string.IsNullOrWhiteSpace(DescriptionEntry))
            {
                NoDescriptionVisibility = true;
            }
            else
            {
                NoDescriptionVisibility = false;
            }

        }

        /// <summary>
        /// Handles title changes. A 12-character title gives "12 / 50". Submit is then enabled only
        /// when the title and location are non-empty and a task is chosen. This check tests the
        /// title, where the other handlers test the description.
        /// </summary>
        private void EntryLengthCommandAction()
        {
            TitleCount = TitleEntry.Length.ToString() + " / 50";
            IsSelected = !String.IsNullOrEmpty(SelectedTask) && SelectedTask != AppResources.ServiceTypeLabel;
            if (!String.IsNullOrEmpty(TitleEntry) && !String.IsNullOrEmpty(LocationOfService) && IsSelected)
            {
                CreateIssueDoneButtonOpacity = 1;
                IsCreateIssueDoneVisible = true;
            }
            else
            {
                CreateIssueDoneButtonOpacity = 0.5;
                IsCreateIssueDoneVisible = false;
            }
        }

        /// <summary>
        /// On leaving the title entry, an empty title brings back the placeholder and hides the
        /// floating label. A non-empty title keeps the label shown.
        /// </summary>
        private void UnfocusChangeTitleAction()
        {
            if (String.IsNullOrEmpty(TitleEntry))
            {
                TitleLabelVisibility = false;
                TitlePlaceholder = AppResources.TitleLabel;
            }
            else
            {
                TitleLabelVisibility = true;
            }
        }

        /// <summary>
        /// Clears the placeholder so the floating title label replaces it while the user types.
        /// </summary>
        private void FocusChangeTitleAction()
        {
            TitlePlaceholder = string.Empty;
            TitleLabelVisibility = true;
        }

        /// <summary>
        /// Runs with the choice made in the discard popup; false keeps the page open. On UWP it
        /// navigates to the absolute PreviousPage path instead of popping the stack, so
        /// PreviousPage must be set on that platform.
        /// </summary>
        private async Task ProceedCommandAction(bool proceed)
        {
            if (proceed)
            {
                if(Device.RuntimePlatform == "UWP")
                {
                    await NavigationService.NavigateAsync(PreviousPage);
                }
                else
                {
                    await NavigationService.GoBackAsync();
                }
            }
        }
        /// <summary>
        /// Stores the flag read by the can-execute delegate and asks the command to query it again.
        /// </summary>
        public void CanIssueDoneAction(bool value)
        {
            _canIssueRegister = value;
            IssueRegisterDoneCommand.ChangeCanExecute();
        }

        /// <summary>
        /// Expression-bodied, so each read of the property builds a new Command. The can-execute
        /// delegate reads _canIssueRegister at the moment it is called.
        /// </summary>
        public Command IssueRegisterDoneCommand => new Command(async () => await IssueRegisterDoneAction(), () =>
        {
            return _canIssueRegister;
        });

        /// <summary>
        /// Handles location text changes. It shows the empty warning for blank text, then enables
        /// submit only when the location and description are non-empty and a task is chosen.
        /// </summary>
        private void IssueLocationEntryTextChangedAction(object obj)
        {
            if (String.IsNullOrEmpty(LocationOfService) || String.IsNullOrWhiteSpace(LocationOfService))
            {
                IsEmptyLocationVisible = true;
            }
            else
            {
                IsEmptyLocationVisible = false;
            }

            IsSelected = !String.IsNullOrEmpty(SelectedTask) && SelectedTask != AppResources.ServiceTypeLabel;
            if (!string.IsNullOrEmpty(LocationOfService) && !string.IsNullOrEmpty(DescriptionEntry) && IsSelected)
            {
                IsCreateIssueDoneVisible = true;
                CreateIssueDoneButtonOpacity = 1;
            }
            else
            {
                IsCreateIssueDoneVisible = false;
                CreateIssueDoneButtonOpacity = 0.5;
            }
        }
        /// <summary>
        /// Handles the UnfocusLocation command. It treats only null or empty text as blank, while
        /// LoationEntryUnfocusedAction also treats whitespace as blank.
        /// </summary>
        private void UnfocusLocationAction(object obj)
        {
            if (String.IsNullOrEmpty(LocationOfService))
            {
                IsIssueLocationVisible = false;
                LocationPlaceholder = AppResources.IssueLocationLabel;
                IsEmptyLocationVisible = true;
            }
            else
            {
                IsIssueLocationVisible = true;
                IsEmptyLocationVisible = false;
            }
        }

        /// <summary>
        /// Handles the FocusLocation command. It clears the placeholder, shows the floating label
        /// and hides the empty warning while the user types.
        /// </summary>
        private void FocusLocationAction(object obj)
        {
            LocationPlaceholder = string.Empty;
            IsIssueLocationVisible = true;
            IsEmptyLocationVisible = false;
        }

        /// <summary>
        /// Handles the unfocus event of the location entry. Blank text, including whitespace only,
        /// brings back the placeholder and shows the warning.
        /// </summary>
        private void LoationEntryUnfocusedAction(object obj)
        {
            if (String.IsNullOrEmpty(LocationOfService) || String.IsNullOrWhiteSpace(LocationOfService))
            {
                IsIssueLocationVisible = false;
                LocationPlaceholder = AppResources.IssueLocationLabel;
                IsEmptyLocationVisible = true;
            }
            else
            {
                IsIssueLocationVisible = true;
                IsEmptyLocationVisible = false;
            }
        }

        /// <summary>
        /// Changes bound properties from a focus event, so the change is marshalled to the main
        /// thread.
        /// </summary>
        private void LocationEntryFocusedAction(object obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsIssueLocationVisible = true;
                LocationPlaceholder = string.Empty;
                IsEmptyLocationVisible = false;
            });
        }

        /// <summary>
        /// Passes the tapped element to CreateFABsForImagesEdit, which toggles the photo menu.
        /// </summary>
        public void EditImageAction(object obj)
        {
            CreateFABsForImagesEdit(obj);
        }

        /// <summary>
        /// Closes the photo menu after the gallery pick finishes, whether or not a photo was
        /// chosen.
        /// </summary>
        public async Task UploadPictureFABAction()
        {
            await ChooseGalleryAction();
            IsFABMenuVisible = false;
        }

        /// <summary>
        /// Closes the photo menu after the camera returns, whether or not a photo was taken.
        /// </summary>
        public async Task TakePictureFABAction()
        {
            await TakePictureAction();
            IsFABMenuVisible = false;
        }

        /// <summary>
        /// Applies a tapped task on the main thread: first the name, then the ids, then it closes
        /// the frame. IsSelected depends on the name only, so a task whose name equals the
        /// placeholder label counts as unselected. Submit is enabled only when a description and a
        /// location are also present.
        /// </summary>
        private void OnIssueSelectedAction(TaskDetails model)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                SelectedTask = model.TaskName;
                SelectedTaskId = model.TaskId;
                SelectedAssetId = model.AssetId;
                SelectedTaskColor = "#555555";
                IsIssueFrameVisibility = false;
                IsSelected = !String.IsNullOrEmpty(SelectedTask) && SelectedTask != AppResources.ServiceTypeLabel;
                if (!String.IsNullOrEmpty(DescriptionEntry) && !String.IsNullOrEmpty(LocationOfService) && IsSelected)
                {
                    CreateIssueDoneButtonOpacity = 1;
                    IsCreateIssueDoneVisible = true;
                }
                else
                {
                    CreateIssueDoneButtonOpacity = 0.5;
                    IsCreateIssueDoneVisible = false;
                }
            });
        }

        /// <summary>
        /// Re-entry guard for submit. It is set on entry and cleared on each failure path here.
        /// After a successful post it stays set until OnNavigatingTo clears it.
        /// </summary>
        bool _isRegisterCalled;
        /// <summary>
        /// Ignores taps while a submit is in progress. A description that is blank after trimming
        /// clears the guard, so the user can try again.
        /// </summary>
        async Task IssueRegisterDoneAction()
        {
            if (!_isRegisterCalled)
            {
                _isRegisterCalled = true;
                if (!String.IsNullOrEmpty(DescriptionEntry.Trim()))
                {
                    // Convert.ToInt32 returns 0 for a null string. So issueId "42" edits issue 42,
                    // while a null or "0" issueId creates a new issue.
                    if (Convert.ToInt32(issueId) > 0 && Convert.ToInt32(issueId) != -1)
                    {
                        await CallEditIssueAPI(Convert.ToInt32(issueId));
                    }
                    else
                    {
                        await CallCreateIssueAPI();
                    }

                }
                else
                {
                    _isRegisterCalled = false;
                }
            }
        }

        /// <summary>
        /// Edit path. When offline, it clears the guard and shows the alert. Otherwise
        /// Check_Edit_OpenIssue finds and posts the issue. IsBusy is cleared on every path,
        /// including after a logged exception.
        /// </summary>
        public async Task CallEditIssueAPI(int issueID)
        {
            try
            {
                if (!IsBusy) IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    await Check_Edit_OpenIssue(issueID);
                }
                else
                {
                    _isRegisterCalled = false;
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                _isRegisterCalled = false;
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Searches OpenIssues when that list exists. ClosedIssues is searched only when OpenIssues
        /// is null. The matching item is updated in place with the entered title, description,
        /// location and task name before posting. When no item matches, nothing is posted and the
        /// guard stays set.
        /// </summary>
        private async Task Check_Edit_OpenIssue(int issueID)
        {
            try
            {
                if (OpenIssues != null)
                {
                    foreach (ReportIssueListModel item in OpenIssues)
                    {
                        if (issueID == item.IssueId)
                        {
                            item.IssueTitle = TitleEntry;
                            item.IssueDescription = DescriptionEntry;
                            item.ServiceLocation = LocationOfService;
                            // GetTaskNameBasedOnId also sets SelectedTaskId and repaints TaskList.
                            // When no item matches both ids, it returns SelectedTask unchanged.
                            item.TaskName = GetTaskNameBasedOnId(SelectedTaskId);
                            await SetAllDataToEdit(item, issueID);
                        }
                    }
                }
                else if (ClosedIssues != null)
                {
                    foreach (ReportIssueListModel item in ClosedIssues)
                    {
                        if (issueID == item.IssueId)
                        {
                            item.IssueTitle = TitleEntry;
                            item.IssueDescription = DescriptionEntry;
                            item.ServiceLocation = LocationOfService;
                            item.TaskName = GetTaskNameBasedOnId(SelectedTaskId);
                            await SetAllDataToEdit(item, issueID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _isRegisterCalled = false;
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Resolves the ids from the item's task name first, because the initializer below reads
        /// SelectedTaskId and SelectedAssetId.
        /// </summary>
        public async Task SetAllDataToEdit(ReportIssueListModel item, int issueID)
        {
            SetSelectedIdsBasedOnName(item.TaskName);
            // Initializer assignments run in the order written. IsImageExists updates the image
            // views, the id helpers repaint TaskList and set SelectedTask, and
            // GetIssueTypeBasedSelectedTask reads the ids they have just set. Title and location
            // come from the item updated in Check_Edit_OpenIssue.
            CreateOrEditReportIssueModel createOrEditReportIssueModel = new CreateOrEditReportIssueModel()
            {
                Description = DescriptionEntry,
                IsFacilityAdmin = 0,
                IssueId = issueID,
                IssueImgExists = IsImageExists(IssueImage, croped),
                IssueStatus = item.IssueStatus,
                IssueTitle = item.IssueTitle,
                ServiceLocation = item.ServiceLocation,
                VendorServiceId = item.VendorServiceId,
                Wwid = AppData.UserID,
                IssueFrom = AppResources.SmartApp,
                TaskID = GetTaskIdBasedOnName(SelectedTaskId),
                AssetID = GetAssetIdBasedOnName(SelectedAssetId),
                EmailId = !String.IsNullOrEmpty(CoreAppData.EmailId) ? CoreAppData.EmailId : String.Empty,
                IssueType = GetIssueTypeBasedSelectedTask(SelectedTaskId)
            };
            // false selects the edit messages and the back navigation in CreateOrEditIssueAPI.
            await CreateOrEditIssueAPI(createOrEditReportIssueModel, false);
        }

        /// <summary>
        /// Matches by task name only. If several tasks share a name, the ids of the last one win.
        /// With no match, the ids stay as they were.
        /// </summary>
        private void SetSelectedIdsBasedOnName(string taskName)
        {
            foreach (TaskDetails item in TaskList)
            {
                if (item.TaskName == taskName)
                {
                    SelectedTaskId = item.TaskId;
                    SelectedAssetId = item.AssetId;
                }
            }
        }

        /// <summary>
        /// Takes a task id and stores it. It resets every item's colours, then highlights the item
        /// that matches both the task and asset id and sets SelectedTask to its name. Returns the
        /// id it was given.
        /// </summary>
        private string GetTaskIdBasedOnName(string TaskID)
        {
            SelectedTaskId = TaskID;
            foreach (TaskDetails item in TaskList)
            {
                item.SelectedColor = "#252525";
                item.SelectedOneTabColor = "Transparent";
                if (SelectedTaskId == item.TaskId && SelectedAssetId == item.AssetId)
                {
                    SelectedTask = item.TaskName;
                    item.SelectedColor = "White";
                    item.SelectedOneTabColor = "#0071C5";
                }
            }
            return SelectedTaskId;
        }

        /// <summary>
        /// Same steps as GetTaskIdBasedOnName but keyed on the asset id. The same pair match
        /// decides which item is highlighted.
        /// </summary>
        private string GetAssetIdBasedOnName(string AssetID)
        {
            SelectedAssetId = AssetID;
            foreach (TaskDetails item in TaskList)
            {
                item.SelectedColor = "#252525";
                item.SelectedOneTabColor = "Transparent";
                if (SelectedAssetId == item.AssetId && SelectedTaskId == item.TaskId)
                {
                    SelectedTask = item.TaskName;
                    item.SelectedColor = "White";
                    item.SelectedOneTabColor = "#0071C5";
                }
            }
            return SelectedAssetId;
        }

        /// <summary>
        /// Stores the id, repaints TaskList like the helpers above, and returns the matched task's
        /// name. With no match, it returns the previous SelectedTask.
        /// </summary>
        private string GetTaskNameBasedOnId(string TaskID)
        {
            SelectedTaskId = TaskID;
            foreach (TaskDetails item in TaskList)
            {
                item.SelectedColor = "#252525";
                item.SelectedOneTabColor = "Transparent";
                if (SelectedTaskId == item.TaskId && SelectedAssetId == item.AssetId)
                {
                    SelectedTask = item.TaskName;
                    item.SelectedColor = "White";
                    item.SelectedOneTabColor = "#0071C5";
                }
            }
            return SelectedTask;
        }
        /// <summary>
        /// Copies IssueType from the item that matches both ids. With no match, the previous
        /// TypeOfIssue is returned.
        /// </summary>
        private int GetIssueTypeBasedSelectedTask(string TaskID)
        {
            SelectedTaskId = TaskID;
            foreach (TaskDetails item in TaskList)
            {
                if (SelectedTaskId == item.TaskId && SelectedAssetId == item.AssetId)
                {

                    TypeOfIssue = item.IssueType;
                }
            }
            return TypeOfIssue;
        }

        /// <summary>
        /// Create path. It hides submit and disables the command before any network call. The model
        /// uses IssueId -1, status AppResources.N and VendorServiceId "0_0". Task and asset ids go
        /// through the lookup helpers, with the same ordering as in SetAllDataToEdit.
        /// </summary>
        public async Task CallCreateIssueAPI()
        {
            IsBusy = true;
            IsCreateIssueDoneVisible = false;
            CanIssueDoneAction(false);
            try//Call Post API
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    string emailId = "";
                    // Uses the stored email when there is one. Otherwise it sends an empty string.
                    if (CoreAppData.EmailId != null || !string.IsNullOrEmpty(CoreAppData.EmailId))
                    {
                        emailId = CoreAppData.EmailId;
                    }
                    else
                    {
                        emailId = string.Empty;
                    }
                    CreateOrEditReportIssueModel createOrEditReportIssueModel = new CreateOrEditReportIssueModel()
                    {
                        Description = DescriptionEntry,
                        IsFacilityAdmin = 0,
                        IssueId = -1,
                        IssueImgExists = IsImageExists(IssueImage, croped),
                        IssueStatus = AppResources.N,
                        IssueTitle = TitleEntry,
                        ServiceLocation = LocationOfService,
                        VendorServiceId = "0_0",
                        Wwid = AppData.UserID,
                        IssueFrom = AppResources.SmartApp,
                        TaskID = GetTaskIdBasedOnName(SelectedTaskId),
                        AssetID = GetAssetIdBasedOnName(SelectedAssetId),                        
                        EmailId = emailId,
                        IssueType = GetIssueTypeBasedSelectedTask(SelectedTaskId)
                    };
                    await CreateOrEditIssueAPI(createOrEditReportIssueModel, true);
                }
                else
                {
                    _isRegisterCalled = false;
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                _isRegisterCalled = false;
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            IsBusy = false;
        }


        /// <summary>
        /// Shared by create and edit. When there are no local bytes but an image URL exists, the
        /// existing image is downloaded first so the post carries it. Invalid input only clears the
        /// guard, because validation shows its own toast. A null response or a code other than 200
        /// counts as a failure.
        /// </summary>
        public async Task CreateOrEditIssueAPI(CreateOrEditReportIssueModel createOrEditReportIssueModel, bool isCreate)
        {
            if (croped == null && !string.IsNullOrEmpty(imageUrl))
            {
                WebClient client = new WebClient();
                croped = await client.DownloadDataTaskAsync(imageUrl);
                client.Dispose();
            }
            if (ValidationOfInput(createOrEditReportIssueModel))
            {

                CreateOrEditReportIssueModel CreateOrEditResponse;


                CreateOrEditResponse = await _ServicesListService.PostCreateOrEditReportIssueAsync(createOrEditReportIssueModel, croped);



                bool isFailed;
                if (CreateOrEditResponse == null)
                {
                    isFailed = true;
                }
                else
                {
                    if (CreateOrEditResponse.ResponseObject.Code == 200)
                    {
                        isFailed = false;
                        // On code 200, navigation away happens inside ServiceListResp200 before
                        // IsBusy is cleared below.
                        await ServiceListResp200(isCreate, createOrEditReportIssueModel);
                    }
                    else
                    {
                        isFailed = true;
                    }
                }
                if (isFailed)
                {
                    ResponseFailed(isCreate);
                }
                IsBusy = false;
            }
            else
            {
                _isRegisterCalled = false;
            }
        }


        /// <summary>
        /// Clears the guard so the user can submit again, then shows the create or edit failure
        /// text.
        /// </summary>
        private void ResponseFailed(bool isCreate)
        {
            _isRegisterCalled = false;
            if (isCreate)
            {
                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.ServiceLogFailed);
            }
            else
            {
                CoreAppData.GetInstance.GenericAlert(String.Empty, AppResources.ServiceEditFailed);
            }
        }

        /// <summary>
        /// On edit, a toast confirms success and the page goes back, passing IssueStatus and
        /// ImageBytes to the previous page. On create, it navigates to the logged-issues page with
        /// IsIssueCreated, Edit set to false, and the category id and name under the keys written
        /// here.
        /// </summary>
        private async Task ServiceListResp200(bool isCreate, CreateOrEditReportIssueModel createOrEditReportIssueModel)
        {
            if (!isCreate)
                CoreAppData.GetInstance.InvokeToast(AppResources.ServiceRequestSuccessful);
            NavigationParameters keyValues = new NavigationParameters();

            if (isCreate)
            {
                keyValues.Add("IsIssueCreated", true);
                keyValues.Add("Edit", false);
                keyValues.Add("CaetgoryID", createOrEditReportIssueModel.TaskID);
                keyValues.Add("CaetgoryName", SelectedTask);
            }
            keyValues.Add("IssueStatus", createOrEditReportIssueModel.IssueStatus);
            keyValues.Add("ImageBytes", croped);

            // Create moves forward to the logged-issues page; edit returns to the page that opened
            // this one.
            if (isCreate)
                await NavigationService.NavigateAsync(NavigationData.MyLoggedIssuesOpenPagePath, keyValues);
            else
                await NavigationService.GoBackAsync(keyValues);
        }
        /// <summary>
        /// Checks run in order, and the first one that fails shows its toast and returns false. The
        /// order is description, then task chosen (SelectedTask not the placeholder label), then
        /// location. The description branch fails only when all three of its conditions hold
        /// together.
        /// </summary>
        public bool ValidationOfInput(CreateOrEditReportIssueModel createOrEditReportIssueModel)
        {

            if (string.IsNullOrEmpty(createOrEditReportIssueModel.Description) && !System.Text.RegularExpressions.Regex.IsMatch(createOrEditReportIssueModel.Description, "^[a-zA-Z]+$") && DescriptionEntry.Length == 0)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.DescriptionCannotBeEmpty);
                return false;
            }
            else if (SelectedTask == AppResources.ServiceTypeLabel)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.SelectServiceType);
                return false;
            }
            else if (string.IsNullOrEmpty(createOrEditReportIssueModel.ServiceLocation))
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.ServiceLocationCantBeEmpty);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Besides returning a value, this switches between the image view and the empty
        /// placeholder, so calling it while building a request also updates the screen. Either an
        /// ImageSource or raw bytes counts as an image.
        /// </summary>
        public bool IsImageExists(ImageSource imageSource, byte[] croped)
        {
            bool ImageExist;
            if (imageSource != null || croped != null)
            {
                ImageExist = true;
                IsVisibleIssueImageView = true;
                IsVisibleImageEmptyView = false;
            }
            else
            {
                ImageExist = false;
                IsVisibleIssueImageView = false;
                IsVisibleImageEmptyView = true;

            }
            return ImageExist;
        }


        public ICommand ChooseGalleryCommand { get; set; }
        public ICommand TakePictureCommand { get; set; }
        public ICommand BackCommand { get; set; }
        public ICommand IssuePopUpCloseCommand { get; set; }
        public ICommand TakePictureFABCommand { get; set; }
        public ICommand UploadPictureFABCommand { get; set; }
        public ICommand EditImageCommand { get; set; }
        public ICommand LocationEntryFocused { get; set; }
        public ICommand LoationEntryUnfocused { get; set; }
        public ICommand IssueLocationEntryTextChanged { get; set; }
        public ICommand FocusLocation { get; set; }
        public ICommand UnfocusLocation { get; set; }

        public Prism.Commands.DelegateCommand EntryLengthCommand { get; set; }
        public Prism.Commands.DelegateCommand FocusChangeTitle { get; set; }
        public Prism.Commands.DelegateCommand UnfocusChangeTitle { get; set; }
        public Prism.Commands.DelegateCommand DescriptionEntryLength { get; set; }
        public Prism.Commands.DelegateCommand FocusChange { get; set; }
        public Prism.Commands.DelegateCommand UnfocusChange { get; set; }
        public Prism.Commands.DelegateCommand<TaskDetails> OnIssueSelectedCommand { get; set; }

        /// <summary>
        /// Whatever parameter is passed, this only hides the task frame.
        /// </summary>
        public void IssueClosePopup(string obj)
        {
            IsIssueFrameVisibility = false;
        }

        /// <summary>
        /// Pushes a discard confirmation on the main thread. Its callback passes the user's choice
        /// to ProceedCommandAction.
        /// </summary>
        void BackAction(object obj)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                DiscardRequestPopUp popupNavigation;
                popupNavigation = new DiscardRequestPopUp(async (bool x) =>
                {
                    await ProceedCommandAction(x);
                });
                await PopupNavigation.Instance.PushAsync(popupNavigation);
            });
        }
        /// <summary>
        /// Camera path. The captured bytes go through PhotoMethod, and IsBusy is cleared in finally
        /// even if the camera call throws.
        /// </summary>
        private async Task TakePictureAction()
        {
            try
            {
                IsBusy = true;
                PhotoMethod(await CoreAppData.GetInstance.TakePhotoFromCamera());
            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Gallery path. _isNavigated makes a second tap ignored while the picker is open. finally
        /// clears both the guard and IsBusy on every exit.
        /// </summary>
        private async Task ChooseGalleryAction()
        {
            try
            {
                if (!_isNavigated)
                {
                    _isNavigated = true;
                    IsBusy = true;
                    PhotoMethod(await CoreAppData.GetInstance.PickPhotoFromGallery());
                }
            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                _isNavigated = false;
                IsBusy = false;
            }
        }
        /// <summary>
        /// A null result keeps the previous croped, so an earlier image stays. The stream factory
        /// opens a new MemoryStream over the bytes each time the image loads. Submit is then
        /// re-checked, as for the other inputs.
        /// </summary>
        void PhotoMethod(byte[] cropedData)
        {
            try
            {
                if (cropedData != null)
                {
                    croped = cropedData;
                }
                if (croped != null)
                {
                    IssueImage = ImageSource.FromStream(() => new MemoryStream(croped));
                    IsVisibleImageEmptyView = false;
                    IsVisibleIssueImageView = true;
                    Check_Edit_Validation_For_ImageUpload(true);

                }

            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// true applies the normal submit rule. false enables submit without any check. PhotoMethod
        /// always passes true.
        /// </summary>
        public void Check_Edit_Validation_For_ImageUpload(bool imageUpload)
        {
            if (imageUpload)
            {
                IsSelected = !String.IsNullOrEmpty(SelectedTask) && SelectedTask != AppResources.ServiceTypeLabel;
                if (!String.IsNullOrEmpty(DescriptionEntry) && !String.IsNullOrEmpty(LocationOfService) && IsSelected)
                {
                    CreateIssueDoneButtonOpacity = 1;
                    IsCreateIssueDoneVisible = true;
                }
                else
                {
                    CreateIssueDoneButtonOpacity = 0.5;
                    IsCreateIssueDoneVisible = false;
                }
            }
            else
            {
                CreateIssueDoneButtonOpacity = 1;
                IsCreateIssueDoneVisible = true;
            }

        }

        /// <summary>
        /// An async void override, so exceptions are caught and logged here. The steps run in
        /// order: reset the guard, load the tasks (outside edit mode the first task is selected),
        /// then apply the edit data. A list key without EditPage sets up a new request.
        /// NewServiceRequest is read last, so it replaces any PreviousPage set above.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            try
            {
                _isRegisterCalled = false;
                await GetCategories(parameters);

                if (parameters.ContainsKey("ClosedIssuesListData"))
                {
                    if (parameters.ContainsKey("EditPage"))
                    {
                        ClosedIssues = (ObservableCollection<ReportIssueListModel>)parameters["ClosedIssuesListData"];
                        ReportIssueTitle = (string)parameters["EditPage"];
                        SetEditClosedIssueData(parameters);
                        // Edit mode locks the title, location and task. The colour getter already
                        // returns #BBBBBB once the task list is disabled.
                        SelectedTaskColor = "#BBBBBB";
                        IsEnableTitle = false;
                        IsEnableLocation = false;
                        IsEnableTaskList = false;
                        DescriptionLabel = true;
                        IsIssueLocationVisible = true;
                        IsTextEdit = true;
                        // Edit starts with submit dimmed; later input handlers enable it.
                        enableSubmitButton(true);
                    }
                    else
                    {
                        ReportIssueTitle = AppResources.OpenServiceRequest;

                        SelectedTaskColor = "#252525";
                        IsEnableTitle = true;
                        IsEnableLocation = true;
                        IsEnableTaskList = true;
                        DescriptionLabel = false;
                        IsIssueLocationVisible = false;
                        // New request: enableSubmitButton(false) enables submit only when the
                        // required fields already hold values.
                        enableSubmitButton(false);
                    }
                }
                else if (parameters.ContainsKey("OpenIssuesListData"))
                {
                    if (parameters.ContainsKey("EditPage"))
                    {
                        OpenIssues = (ObservableCollection<ReportIssueListModel>)parameters["OpenIssuesListData"];
                        ReportIssueTitle = (string)parameters["EditPage"];
                        SetEditOpenIssueData(parameters);
                        SelectedTaskColor = "#BBBBBB";
                        IsEnableTitle = false;
                        IsEnableLocation = false;
                        IsEnableTaskList = false;
                        DescriptionLabel = true;
                        IsIssueLocationVisible = true;
                        IsTextEdit = true;
                        enableSubmitButton(true);
                        // Absolute path used by ProceedCommandAction on UWP to return to the
                        // open-issues tab of the logged-issues page.
                        PreviousPage = "jalvoVan:///HamburgerMenuPage/NavigationPage/MyLoggedIssuesTabbedPage?selectedTab=MyLoggedIssuesOpenPage";
                    }
                    else
                    {
                        ReportIssueTitle = AppResources.OpenServiceRequest;
                        SelectedTaskColor = "#252525";
                        IsEnableTitle = true;
                        IsEnableLocation = true;
                        IsEnableTaskList = true;
                        DescriptionLabel = false;
                        IsIssueLocationVisible = false;
                        enableSubmitButton(false);
                    }
                }

                if (parameters.ContainsKey("NewServiceRequest"))
                {
                    PreviousPage = (string)parameters["NewServiceRequest"];
                }
            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        /// <summary>
        /// true dims and hides submit. false enables submit in edit mode. Otherwise it enables
        /// submit only when the description and location are non-empty and IsSelected is true.
        /// Exceptions, such as one from a null field, are logged.
        /// </summary>
        public void enableSubmitButton(bool flag)
        {
            try
            {
                if (flag)
                {
                    CreateIssueDoneButtonOpacity = 0.5;
                    IsCreateIssueDoneVisible = false;
                }
                else
                {
                    if (!IsTextEdit)
                    {
                        if (DescriptionEntry.Length == 0 || LocationOfService.Length == 0 || DescriptionEntry == null || LocationOfService == null || !IsSelected)
                        {
                            CreateIssueDoneButtonOpacity = 0.5;
                            IsCreateIssueDoneVisible = false;
                        }
                        else
                        {
                            CreateIssueDoneButtonOpacity = 1;
                            IsCreateIssueDoneVisible = true;
                        }
                    }
                    else
                    {
                        CreateIssueDoneButtonOpacity = 1;
                        IsCreateIssueDoneVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Requires SelectedItemID, StringToImageBytes and Imagedata all to be present; otherwise
        /// no field is filled. An empty Imagedata skips the remote image. Setting the entry
        /// properties also updates their counters through their setters.
        /// </summary>
        private void SetEditClosedIssueData(NavigationParameters parameters)
        {
            try
            {
                if (parameters.ContainsKey("SelectedItemID") && parameters.ContainsKey("StringToImageBytes") && parameters.ContainsKey("Imagedata"))
                {
                    issueId = (string)parameters["SelectedItemID"];
                    croped = (byte[])parameters["StringToImageBytes"];
                    imageUrl = (string)parameters["Imagedata"];

                    foreach (ReportIssueListModel item in ClosedIssues)
                    {
                        // Compares the IssueId as text with the string parameter, so issue 42
                        // matches "42".
                        if (item.IssueId.ToString() == issueId)
                        {
                            TitleEntry = item.IssueTitle;
                            SelectedTask = item.TaskName;
                            LocationOfService = item.ServiceLocation;
                            DescriptionEntry = item.IssueDescription;
                            if (imageUrl != "")
                                IssueImage = ImageSource.FromUri(new Uri(imageUrl.ToString()));
                            StatusOfIssue = item.IssueStatus;
                            // The second assignment replaces the first, so StatusOfIssue ends up
                            // holding StatusShow.
                            StatusOfIssue = item.StatusShow;
                            VendorID = item.VendorServiceId;
                            IssueID = item.IssueId;
                            IsImageExists(IssueImage, croped);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Fills the fields the same way as SetEditClosedIssueData. After the loop it also resolves
        /// the task and asset ids from the task name and highlights that task in TaskList.
        /// </summary>
        private void SetEditOpenIssueData(NavigationParameters parameters)
        {
            try
            {
                if (parameters.ContainsKey("SelectedItemID") && parameters.ContainsKey("StringToImageBytes") && parameters.ContainsKey("Imagedata"))
                {
                    issueId = (string)parameters["SelectedItemID"];
                    croped = (byte[])parameters["StringToImageBytes"];
                    imageUrl = (string)parameters["Imagedata"];

                    foreach (ReportIssueListModel item in OpenIssues)
                    {
                        if (item.IssueId.ToString() == issueId)
                        {
                            TitleEntry = item.IssueTitle;
                            SelectedTask = item.TaskName;
                            LocationOfService = item.ServiceLocation;
                            DescriptionEntry = item.IssueDescription;
                            if (imageUrl != "")
                                IssueImage = ImageSource.FromUri(new Uri(imageUrl.ToString()));
                            StatusOfIssue = item.IssueStatus;
                            StatusOfIssue = item.StatusShow;
                            VendorID = item.VendorServiceId;
                            IssueID = item.IssueId;
                            IsImageExists(IssueImage, croped);
                        }
                    }
                    // Must run after the loop has set SelectedTask, and before
                    // GetTaskIdBasedOnName, which highlights by the resolved id pair.
                    SetSelectedIdsBasedOnName(SelectedTask);
                    GetTaskIdBasedOnName(SelectedTaskId);
                }

            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// obj must be a StackLayout, and only one whose ClassId is "8" toggles the photo menu. Any
        /// other object type fails the cast and is logged by the catch.
        /// </summary>
        public void CreateFABsForImagesEdit(object obj)
        {
            try
            {
                var SelectedItem = (StackLayout)obj;
                if (SelectedItem.ClassId == "8")
                {
                    IsFABMenuVisible = !IsFABMenuVisible;
                }
            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        /// <summary>
        /// Shows the same discard confirmation as the back command.
        /// </summary>
        public void GoBack()
        {
            BackAction(this);
        }

    }

}
