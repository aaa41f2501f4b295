/*
 * Backs the page for creating, editing or reposting a bulletin post: it loads categories, floors
 * and public displays through IBulletinListServices, keeps the user's choices in bindable
 * properties, and submits a CreatePostBody with optional image bytes. OnNavigatedTo drives setup.
 * CheckPostLabel sets the title and awaits the loaders, then the code either copies an existing
 * post into the form or fills defaults through SetIfAddPost. Each date and time command opens a
 * native picker with a one-shot Unfocused handler, or an RgCalendar popup on UWP, and every commit
 * writes both a display label and a server-format string field. CreatePostDoneAction joins those
 * strings with the floor, display and group selections (group data comes from the shared
 * BulletinAppData singleton), fills defaults, checks the result with ValidateInput and posts only
 * if it passes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Bulletin.Models;
using jalvoVan.Bulletin.Popups;
using jalvoVan.Bulletin.Services;
using jalvoVan.Bulletin.Views;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Popups;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.ViewModels
{
    /// <summary>
    /// Prism view model whose state is exposed through properties that notify bindings, either via
    /// SetProperty or a direct RaisePropertyChanged. The picker, selection and submit methods below
    /// change this shared state, and many of them post their work to the main thread with
    /// Device.BeginInvokeOnMainThread so bound views update safely.
    /// </summary>
    public class CreatePageViewModel : ViewModelBase
    {
        #region Fields

        #region Private Fields

        /// <summary>
        /// Holds the post passed in for edit or repost. While it is non-null, submission reuses its
        /// PostId, may download its image when no new photo was taken, and switches the success and
        /// failure messages to the edit variants.
        /// </summary>
        private AllPostData _post;
        /// <summary>
        /// These eight public strings hold the server-format date and time parts. They start empty
        /// and are filled by SetIfAddPost, OnNavigatedTo, SetEventDateTime or a picker commit.
        /// CreatePostValidation1 joins each event date and time with one space, so if both parts
        /// are still empty the event value becomes a lone space, which CreatePostValidation2
        /// replaces with the current time.
        /// </summary>
        public string _eventFromDate { get; set; } = string.Empty;
        public string _eventFromTime { get; set; } = string.Empty;
        public string _eventToDate { get; set; } = string.Empty;
        public string _eventToTime { get; set; } = string.Empty;
        /// <summary>
        /// The post's visibility window. CreatePostDoneAction sends each date and time pair joined
        /// by a space. ValidateInput rejects the post when the joined start equals the joined end,
        /// and on edit it also compares _postToDate with today.
        /// </summary>
        public string _postFromDate { get; set; } = string.Empty;
        public string _postFromTime { get; set; } = string.Empty;
        public string _postToDate { get; set; } = string.Empty;
        public string _postToTime { get; set; } = string.Empty;
        /// <summary>
        /// Stores positions in Floors, not floor ids, so each entry is meaningful only while Floors
        /// keeps the order set in GetFloors.
        /// </summary>
        private ObservableCollection<int> _selectedFloorList;
        private double _createPostDoneButtonOpacity;
        /// <summary>
        /// A private auto-property with a field-like name; it backs StringFormat, which falls back
        /// to a default pattern while this is null.
        /// </summary>
        private string _stringFormat { get; set; }
        private readonly IBulletinListServices _servicesListBulletin;
        private bool _isValidForm;
        private FloorDetails _allFloor;
        private ObservableCollection<CreatePostBody> _createPostList;
        private string _selectedGroup;
        private string _pageTitle;
        private string _title;
        private string _description;
        private string _image;
        private string _location;
        private string _selectedCategoryColor;
        private string _selectedGroupColor;
        private string _selectedFloorColor;
        private string _groupId;
        private string _areaId;
        private string _eventvenue;
        private string _floorName;
        private string _floorId;
        private string _validateMessage;
        private ObservableCollection<CreatePostBody> _posteddata;
        private List<BulletinCategories> _categories;
        private List<FloorDetails> _floor;
        private List<PublicDisplay> _displays;
        private int _publicDisplayListViewHeight;
        private List<Groupdetails> _group;
        private string _selectedFloor;
        private ObservableCollection<string> _publicDisplay;
        private string _selectedDisplay;
        private bool _publicDisplayListVisible;
        private bool _isFloorPopUp;
        private bool _isFloorVisible;
        /// <summary>
        /// Gates CreatePostDoneCommand and CreatePostDoneAction. It is cleared when a submit starts
        /// and restored in that method's finally block, so a second tap during the request has no
        /// effect.
        /// </summary>
        private bool _canPost = true;
        private bool _imageUploadLine;
        private bool _isSendPostSwitch;
        private bool _isSelectedPublicSwitch;
        private bool _isCategories;
        private bool _isLocationVisible;
        private bool _isPublicDisplaysView = true;
        private bool _isStatousVisibility;
        private string _selectedCategory;
        private int _selectedCategoryId;
        private int _selectedFloorId;
        private ImageSource _postImage;
        private bool _isLocationLabelVisible;
        private string _fromTimePickerLabel;
        private string _fromTimePickerLabelColor;
        private string _fromDatePickerLabel;
        private string _fromDatePickerLabelColor;
        private string _toDatePickerLabel;
        private string _toDatePickerLabelColor;
        private string _toTimePickerLabel;
        private string _toTimePickerLabelColor;
        private string _categoryFromTimePickerLabel;
        private string _categoryFromTimePickerLabelColor;
        private string _categoryFromDatePickerLabel;
        private string _categoryFromDatePickerLabelColor;
        private string _categoryToDatePickerLabel;
        private string _categoryToDatePickerLabelColor;
        private string _categoryToTimePickerLabel;
        private string _categoryToTimePickerLabelColor;
        private bool _isUploadPhotoView;
        private bool _isPostImageEnabled;
        private bool _isFromDatePicker;
        private bool _isToDatePicker;
        private bool _isFromTimePicker;
        private bool _isToTimePicker;
        private bool _isCategoryFromDatePicker;
        private bool _isCategoryToDatePicker;
        private bool _isCategoryFromTimePicker;
        private bool _isCategoryToTimePicker;
        private bool _titleLabelVisible;
        private bool _descriptionLabelVisible;
        private bool _isCreatePostVisible;
        private DateTime _minToDate;
        private DateTime _eventMinToDate;
        private bool _IsGroupLabelVisible;
        /// <summary>
        /// Matches the constructor's starting text; both use the "count / 5" form built later from
        /// the group names.
        /// </summary>
        private string _GroupsListCount = "0 / 5";
        private string _CancelText;
        private string _BodyText;
        private string _TitlePlaceholderText;
        private string _DescriptionPlaceholderText;
        private bool _FloatingVisibility;
        private bool _isAlertDisplayForLocation;
        private string _ImgHeight;
        private string _ImgWidth;
        /// <summary>
        /// Keeps a second gallery picker from starting while one is still open;
        /// PickPhotoFromGallery sets it before the picker and clears it in its finally block.
        /// </summary>
        private bool _isNavigated;
        /// <summary>
        /// Image bytes sent with the post. PhotoMethod keeps the previous bytes when a pick returns
        /// null. CreatePostRestAPISetUp fills this from the existing post's image URL when editing
        /// without a new photo.
        /// </summary>
        byte[] croped;
        private bool _isFloors;
        private int i;

        #endregion

        #region Property

        /// <summary>
        /// The Actual... labels keep the full time text in TimeStringFormatWithSeconds. All parsing
        /// and time comparisons use them, because the visible labels have leading '0' characters
        /// trimmed for display.
        /// </summary>
        public string ActualFromTimePickerLabel { get; set; }
        public string ActualtoTimePickerLabel { get; set; }
        public string ActualCategoryFromTimePickerLabel { get; set; }
        public string ActualCategoryToTimePickerLabel { get; set; }
        public string ImgHeight
        {
            get => _ImgHeight;

            set => SetProperty(ref _ImgHeight, value);
        }
        /// <summary>
        /// Must be true before IsSelectedPublicSwitch is set, because that setter stores false
        /// whenever this is false.
        /// </summary>
        public bool IsPublicDisplaysView
        {
            get => _isPublicDisplaysView;
            set => SetProperty(ref _isPublicDisplaysView, value);
        }
        public string ImgWidth
        {
            get => _ImgWidth;

            set => SetProperty(ref _ImgWidth, value);
        }
        public bool IsAlertDisplayForLocation
        {
            get => _isAlertDisplayForLocation;

            set => SetProperty(ref _isAlertDisplayForLocation, value);
        }

        public bool IsFloors
        {
            get => _isFloors;
            set => SetProperty(ref _isFloors, value);
        }
        /// <summary>
        /// SelectedFloors and SelectedDisplays are the lists that GetFloorsSelected and
        /// GetDisplaysSelected join into comma strings for the body's FloorId and AreaId. They stay
        /// null until a selection method creates them.
        /// </summary>
        public List<FloorDetails> SelectedFloors { get; set; }
        public List<PublicDisplay> SelectedDisplays { get; set; }
        /// <summary>
        /// Indices into Floors, toggled by SelectedItemFloorsAction and read by FloorButtonAction
        /// and GetPubilcDisplayList.
        /// </summary>
        public ObservableCollection<int> SelectedFloorList
        {
            get => _selectedFloorList;
            set => SetProperty(ref _selectedFloorList, value);
        }
        /// <summary>
        /// Notifies bindings by name only when the value actually changes. It is 0.5 from the
        /// constructor and becomes 1 once the first non-empty title is typed.
        /// </summary>
        public double CreatePostDoneButtonOpacity
        {
            get => _createPostDoneButtonOpacity;
            set
            {
                if (_createPostDoneButtonOpacity != value)
                {
                    _createPostDoneButtonOpacity = value;
                    RaisePropertyChanged("CreatePostDoneButtonOpacity");
                }
            }
        }
        public bool IsLocationLabelVisible
        {
            get => _isLocationLabelVisible;
            set { SetProperty(ref _isLocationLabelVisible, value); }
        }
        public bool IsValidForm
        {
            get => _isValidForm;

            set => SetProperty(ref _isValidForm, value);
        }
        /// <summary>
        /// A synthetic "all floors" entry that is not part of Floors. Its IsSelectedImage tracks
        /// whether every floor is currently selected and drives the select-all toggle.
        /// </summary>
        public FloorDetails AllFloor
        {
            get => _allFloor;

            set => SetProperty(ref _allFloor, value);
        }
        public ObservableCollection<CreatePostBody> CreatePostList
        {
            get => _createPostList;

            set => SetProperty(ref _createPostList, value);
        }
        public string SelectedGroup
        {
            get => _selectedGroup;

            set => SetProperty(ref _selectedGroup, value);
        }
        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string Description
        {
            get => _description;

            set => SetProperty(ref _description, value);
        }
        public string Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        /// <summary>
        /// Bound as the event location. CreatePostDoneAction copies it into both Eventvenue and
        /// FromLocation, and CreatePostValidation1 clears it for categories other than 2.
        /// </summary>
        public string FromLocation
        {
            get => _location;

            set => SetProperty(ref _location, value);
        }
        public string SelectedCategoryColor
        {
            get => _selectedCategoryColor;
            set => SetProperty(ref _selectedCategoryColor, value);
        }
        public string SelectedGroupColor
        {
            get => _selectedGroupColor;
            set => SetProperty(ref _selectedGroupColor, value);
        }
        public string SelectedFloorColor
        {
            get => _selectedFloorColor;
            set => SetProperty(ref _selectedFloorColor, value);
        }
        public string GroupId
        {
            get => _groupId;

            set => SetProperty(ref _groupId, value);
        }
        public string AreaId
        {
            get => _areaId;

            set => SetProperty(ref _areaId, value);
        }
        public string Eventvenue
        {
            get => _eventvenue;

            set => SetProperty(ref _eventvenue, value);
        }
        public string FloorName
        {
            get => _floorName;

            set => SetProperty(ref _floorName, value);
        }
        public string FloorId
        {
            get => _floorId;

            set => SetProperty(ref _floorId, value);
        }
        public string ValidateMessage
        {
            get => _validateMessage;

            set => SetProperty(ref _validateMessage, value);
        }
        public ObservableCollection<CreatePostBody> PostedData
        {
            get => _posteddata;

            set => SetProperty(ref _posteddata, value);
        }
        public List<BulletinCategories> Categories
        {
            get => _categories;

            set => SetProperty(ref _categories, value);
        }
        public List<FloorDetails> Floors
        {
            get => _floor;

            set => SetProperty(ref _floor, value);
        }
        public List<PublicDisplay> Displays
        {
            get => _displays;

            set => SetProperty(ref _displays, value);
        }
        public List<Groupdetails> Group
        {
            get => _group;

            set => SetProperty(ref _group, value);
        }
        public ObservableCollection<string> PublicDisplay
        {
            get => _publicDisplay;

            set => SetProperty(ref _publicDisplay, value);
        }
        /// <summary>
        /// Pixel height for the per-floor display list. GetPubilcDisplayList sets it to 130 per
        /// selected floor.
        /// </summary>
        public int PublicDisplayListViewHeight
        {
            get
            {
                return _publicDisplayListViewHeight;
            }
            set
            {
                SetProperty(ref _publicDisplayListViewHeight, value);
            }
        }
        /// <summary>
        /// Besides storing the value, this clears IsCategories. The setters for SelectedCategory,
        /// SelectedCategoryId and SelectedFloorId do the same.
        /// </summary>
        public string SelectedFloor
        {
            get => _selectedFloor;

            set { SetProperty(ref _selectedFloor, value); IsCategories = false; }
        }
        public string SelectedDisplay
        {
            get => _selectedDisplay;

            set => SetProperty(ref _selectedDisplay, value);
        }
        public bool PublicDisplayListVisible
        {
            get => _publicDisplayListVisible;

            set => SetProperty(ref _publicDisplayListVisible, value);
        }
        public bool IsFloorPopUp
        {
            get => _isFloorPopUp;

            set => SetProperty(ref _isFloorPopUp, value);
        }
        public bool IsFloorVisible
        {
            get => _isFloorVisible;

            set => SetProperty(ref _isFloorVisible, value);
        }
        public bool ImageUploadLine
        {
            get => _imageUploadLine;

            set => SetProperty(ref _imageUploadLine, value);
        }
        public bool IsSendPostSwitch
        {
            get => _isSendPostSwitch;

            set => SetProperty(ref _isSendPostSwitch, value);
        }
        /// <summary>
        /// Stores the assigned value only while IsPublicDisplaysView is true; otherwise any
        /// assignment stores false. The constructor sets IsPublicDisplaysView first, so its own
        /// later assignment of true is kept.
        /// </summary>
        public bool IsSelectedPublicSwitch
        {
            get => _isSelectedPublicSwitch;
            set
            {
                if (IsPublicDisplaysView)
                {
                    SetProperty(ref _isSelectedPublicSwitch, value);
                }
                else
                {
                    SetProperty(ref _isSelectedPublicSwitch, false);
                }
            }
        }
        public bool IsCategories
        {
            get => _isCategories;

            set => SetProperty(ref _isCategories, value);
        }
        public bool IsLocationVisible
        {
            get => _isLocationVisible;

            set => SetProperty(ref _isLocationVisible, value);
        }
        public bool IsStatousVisibility
        {
            get => _isStatousVisibility;

            set => SetProperty(ref _isStatousVisibility, value);
        }
        public string SelectedCategory
        {
            get => _selectedCategory;

            set { SetProperty(ref _selectedCategory, value); IsCategories = false; }
        }
        public int SelectedCategoryId
        {
            get => _selectedCategoryId;

            set { SetProperty(ref _selectedCategoryId, value); IsCategories = false; }
        }
        public int SelectedFloorId
        {
            get => _selectedFloorId;

            set { SetProperty(ref _selectedFloorId, value); IsCategories = false; }
        }
        /// <summary>
        /// Raises a change on every assignment, even when the same source is assigned again, so the
        /// image view reloads after each new photo.
        /// </summary>
        public ImageSource PostImage
        {
            get => _postImage;
            set
            {
                _postImage = value;
                RaisePropertyChanged(nameof(PostImage));
            }
        }
        /// <summary>
        /// Returns "hh:mm" while nothing has been assigned. Assigning a value does not notify
        /// bindings.
        /// </summary>
        public string StringFormat
        {
            get => _stringFormat ?? "hh:mm";
            set => _stringFormat = value;
        }
        public string FromTimePickerLabel
        {
            get => _fromTimePickerLabel;
            set => SetProperty(ref _fromTimePickerLabel, value);
        }
        public string FromTimePickerLabelColor
        {
            get => _fromTimePickerLabelColor;
            set => SetProperty(ref _fromTimePickerLabelColor, value);
        }
        public string FromDatePickerLabel
        {
            get => _fromDatePickerLabel;
            set => SetProperty(ref _fromDatePickerLabel, value);
        }
        public string FromDatePickerLabelColor
        {
            get => _fromDatePickerLabelColor;
            set => SetProperty(ref _fromDatePickerLabelColor, value);
        }
        public string ToDatePickerLabel
        {
            get => _toDatePickerLabel;
            set => SetProperty(ref _toDatePickerLabel, value);
        }
        public string ToDatePickerLabelColor
        {
            get => _toDatePickerLabelColor;
            set => SetProperty(ref _toDatePickerLabelColor, value);
        }
        public string ToTimePickerLabel
        {
            get => _toTimePickerLabel;
            set => SetProperty(ref _toTimePickerLabel, value);
        }
        public string ToTimePickerLabelColor
        {
            get => _toTimePickerLabelColor;
            set => SetProperty(ref _toTimePickerLabelColor, value);
        }
        public string CategoryFromTimePickerLabel
        {
            get => _categoryFromTimePickerLabel;
            set => SetProperty(ref _categoryFromTimePickerLabel, value);
        }
        public string CategoryFromTimePickerLabelColor
        {
            get => _categoryFromTimePickerLabelColor;
            set => SetProperty(ref _categoryFromTimePickerLabelColor, value);
        }
        public string CategoryFromDatePickerLabel
        {
            get => _categoryFromDatePickerLabel;
            set => SetProperty(ref _categoryFromDatePickerLabel, value);
        }
        public string CategoryFromDatePickerLabelColor
        {
            get => _categoryFromDatePickerLabelColor;
            set => SetProperty(ref _categoryFromDatePickerLabelColor, value);
        }
        public string CategoryToDatePickerLabel
        {
            get => _categoryToDatePickerLabel;
            set => SetProperty(ref _categoryToDatePickerLabel, value);
        }
        public string CategoryToDatePickerLabelColor
        {
            get => _categoryToDatePickerLabelColor;
            set => SetProperty(ref _categoryToDatePickerLabelColor, value);
        }
        public string CategoryToTimePickerLabel
        {
            get => _categoryToTimePickerLabel;
            set => SetProperty(ref _categoryToTimePickerLabel, value);
        }
        public string CategoryToTimePickerLabelColor
        {
            get => _categoryToTimePickerLabelColor;
            set => SetProperty(ref _categoryToTimePickerLabelColor, value);
        }
        public bool IsUploadPhotoView
        {
            get => _isUploadPhotoView;
            set => SetProperty(ref _isUploadPhotoView, value);
        }
        /// <summary>
        /// Like PostImage, this notifies on every assignment regardless of whether the value
        /// changed.
        /// </summary>
        public bool IsPostImageEnabled
        {
            get => _isPostImageEnabled;
            set
            {
                _isPostImageEnabled = value;
                RaisePropertyChanged(nameof(IsPostImageEnabled));
            }
        }
        public bool IsFromDatePicker
        {
            get => _isFromDatePicker;
            set => SetProperty(ref _isFromDatePicker, value);
        }
        public bool IsToDatePicker
        {
            get => _isToDatePicker;
            set => SetProperty(ref _isToDatePicker, value);
        }
        public bool IsFromTimePicker
        {
            get => _isFromTimePicker;
            set => SetProperty(ref _isFromTimePicker, value);
        }
        public bool IsToTimePicker
        {
            get => _isToTimePicker;
            set => SetProperty(ref _isToTimePicker, value);
        }

        public bool IsCategoryFromDatePicker
        {
            get => _isCategoryFromDatePicker;
            set => SetProperty(ref _isCategoryFromDatePicker, value);
        }
        public bool IsCategoryToDatePicker
        {
            get => _isCategoryToDatePicker;
            set => SetProperty(ref _isCategoryToDatePicker, value);
        }
        public bool IsCategoryFromTimePicker
        {
            get => _isCategoryFromTimePicker;
            set => SetProperty(ref _isCategoryFromTimePicker, value);
        }
        public bool IsCategoryToTimePicker
        {
            get => _isCategoryToTimePicker;
            set => SetProperty(ref _isCategoryToTimePicker, value);
        }

        public bool TitleLabelVisible
        {
            get => _titleLabelVisible;
            set => SetProperty(ref _titleLabelVisible, value);
        }
        public bool DescriptionLabelVisible
        {
            get => _descriptionLabelVisible;
            set => SetProperty(ref _descriptionLabelVisible, value);
        }
        /// <summary>
        /// SetProperty already notifies when the value changes. The extra RaisePropertyChanged
        /// notifies a second time and also fires when the value is unchanged.
        /// </summary>
        public bool IsCreatePostVisible
        {
            get => _isCreatePostVisible;
            set
            {
                SetProperty(ref _isCreatePostVisible, value);
                RaisePropertyChanged(nameof(IsCreatePostVisible));
            }
        }
        /// <summary>
        /// The earliest date allowed in the post To picker. DateTime.MinValue means no From date
        /// yet, and ToDatePickerValidation refuses to open in that case. OnNavigatedTo sets it to
        /// now, and each From date commit moves it to the chosen day.
        /// </summary>
        public DateTime MinToDate
        {
            get => _minToDate;
            set => SetProperty(ref _minToDate, value);
        }
        /// <summary>
        /// The event counterpart of MinToDate. CategoryToDateValidation checks it, OnNavigatedTo
        /// sets it to now, and each event From date commit moves it to the chosen day.
        /// </summary>
        public DateTime EventMinToDate
        {
            get => _eventMinToDate;
            set => SetProperty(ref _eventMinToDate, value);
        }
        /// <summary>
        /// Notifies on every assignment. The constructor writes the backing field directly, so that
        /// first value raises no change.
        /// </summary>
        public bool IsGroupLabelVisible
        {
            get
            {
                return _IsGroupLabelVisible;
            }
            set
            {
                _IsGroupLabelVisible = value;
                RaisePropertyChanged(nameof(IsGroupLabelVisible));
            }
        }
        public string CancelText
        {

            get
            {
                return _CancelText;
            }
            set
            {
                _CancelText = value;
                RaisePropertyChanged(nameof(CancelText));
            }
        }
        public string BodyText
        {
            get
            {
                return _BodyText;
            }
            set
            {
                _BodyText = value;
                RaisePropertyChanged(nameof(BodyText));

            }
        }
        public string TitlePlaceholderText
        {
            get
            {
                return _TitlePlaceholderText;
            }
            set
            {
                _TitlePlaceholderText = value;
                RaisePropertyChanged(nameof(TitlePlaceholderText));
            }
        }
        public string DescriptionPlaceholderText
        {
            get
            {
                return _DescriptionPlaceholderText;
            }
            set
            {
                _DescriptionPlaceholderText = value;
                RaisePropertyChanged(nameof(DescriptionPlaceholderText));
            }
        }
        public bool FloatingVisibility
        {
            get => _FloatingVisibility;
            set
            {
                _FloatingVisibility = value;
                RaisePropertyChanged(nameof(FloatingVisibility));

            }
        }
        /// <summary>
        /// Text of the form "n / 5". It is rebuilt from the comma-separated count of
        /// BulletinGroupName, so three names give "3 / 5".
        /// </summary>
        public string GroupsListDataCount
        {

            get
            {
                return _GroupsListCount;
            }
            set
            {
                _GroupsListCount = value;
                RaisePropertyChanged(nameof(GroupsListDataCount));

            }
        }
        #endregion

        #region ICommands

        /// <summary>
        /// Command surface bound by the view. Several commands below share one handler, and the
        /// date and time commands receive the picker control itself as their parameter.
        /// </summary>
        public ICommand GalleryUploadCommand { get; private set; }
        public ICommand ImageUploadCommand { get; private set; }
        public ICommand FromDateAndTimePickerCommand { get; private set; }
        public ICommand ToDateAndTimePickerCommand { get; private set; }
        public ICommand CategoryFromDateAndTimePickerCommand { get; private set; }
        public ICommand CategoryToDateAndTimePickerCommand { get; private set; }
        public ICommand PopUpCommand { get; private set; }
        public ICommand PopUpCloseCommand { get; private set; }
        public ICommand PublichSwitchCommand { get; private set; }
        public ICommand FloorButtonCommand { get; private set; }
        public ICommand AllDisplayCommand { get; private set; }
        /// <summary>
        /// Kitchenette, HallWay, Entrance, Workspace and CommonArea all run AllDisplayButtonAction,
        /// the same handler as AllDisplayCommand. That handler only toggles the colours of the
        /// tapped Button.
        /// </summary>
        public ICommand KitchenetteCommand { get; private set; }
        public ICommand HallWayCommand { get; private set; }
        public ICommand EntranceCommand { get; private set; }
        public ICommand WorkspaceCommand { get; private set; }
        public ICommand CommonAreaCommand { get; private set; }
        public ICommand SelectedItemCategories { get; private set; }
        public ICommand SelectedItemFloors { get; private set; }
        public ICommand CreatePostCancelCommand { get; private set; }
        public ICommand GroupsCommand { get; private set; }
		public ICommand FloorSelected { get; set; }
		public ICommand DisplaySelected { get; set; }
		public ICommand AllFloorsSelectedCommand { get; set; }
		public ICommand TitleEntryTextChanged { get; set; }
		public ICommand TitleEntryFocused { get; set; }
		public ICommand TitleEntryUnfocused { get; set; }
		public ICommand DescriptionEntryTextChanged { get; set; }
		public ICommand DescriptionEntryFocused { get; set; }
		public ICommand DescriptionEntryUnfocused { get; set; }
		public ICommand ProceedCommand { get; set; }
        public ICommand CreatePostDoneCommand { get; set; }
		public ICommand PencilCommand { get; set; }
        public Command LocationTextChangedCommand { get; set; }
        public Command LocationUnFocusedCommand { get; set; }
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:jalvoVan.Bulletin.ViewModels.CreatePageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="servicesListBulletin">Services list bulletin.</param>
        public CreatePageViewModel(INavigationService navigationService, IBulletinListServices servicesListBulletin) : base(navigationService)
        {
            // Sets the initial UI state. The create button is hidden and half transparent until a
            // title is typed. Pickers show the DateFormats placeholder text, which later checks
            // compare against to detect "not chosen". Every label colour starts at "#BBBBBB" until
            // a value is picked. An exception anywhere here is reported and swallowed, which
            // leaves the remaining members unset.
            try
            {
                IsPublicDisplaysView = true;
                GroupsListDataCount = "0 / 5";
                CreatePostDoneButtonOpacity = 0.5;
                IsCreatePostVisible = false;
                _servicesListBulletin = servicesListBulletin;
                IsUploadPhotoView = true;
                IsPostImageEnabled = false;
                IsToDatePicker = false;
                IsFromDatePicker = false;
                IsFromTimePicker = false;
                IsToTimePicker = false;
                FromTimePickerLabel = ToTimePickerLabel = jalvoVan.Core.DateConstants.DateFormats.HhMmString;
                FromDatePickerLabel = ToDatePickerLabel = jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString;
                IsCategoryToDatePicker = false;
                IsCategoryFromDatePicker = false;
                IsCategoryFromTimePicker = false;
                IsCategoryToTimePicker = false;
                CategoryFromTimePickerLabel = CategoryToTimePickerLabel = jalvoVan.Core.DateConstants.DateFormats.HhMmString;
                CategoryFromDatePickerLabel = CategoryToDatePickerLabel = jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString;
                IsCategories = false;
                IsLocationVisible = false;
                // Works only because IsPublicDisplaysView was set to true above. The switch setter
                // would otherwise force false.
                IsSelectedPublicSwitch = true;
                IsFloorVisible = false;
                // SelectedFloor's setter also clears IsCategories, which was already set to false
                // just above.
                SelectedFloor = AppResources.ChooseFloorsText;
                IsFloorPopUp = false;
                PublicDisplayListVisible = false;
                IsSendPostSwitch = false;
                ImageUploadLine = true;
                PublicDisplayListViewHeight = 0;
                SelectedGroup = AppResources.ShareWithGroupsLabel;
                SelectedCategoryColor = "#BBBBBB";
                SelectedGroupColor = "#BBBBBB";
                SelectedFloorColor = "#BBBBBB";
                CategoryFromDatePickerLabelColor = "#BBBBBB";
                CategoryFromTimePickerLabelColor = "#BBBBBB";
                CategoryToDatePickerLabelColor = "#BBBBBB";
                CategoryToTimePickerLabelColor = "#BBBBBB";
                FromDatePickerLabelColor = "#BBBBBB";
                FromTimePickerLabelColor = "#BBBBBB";
                ToDatePickerLabelColor = "#BBBBBB";
                ToTimePickerLabelColor = "#BBBBBB";
                // CanExecute is tied to _canPost, and CreatePostDoneAction checks the flag again
                // itself before doing any work.
                CreatePostDoneCommand = new DelegateCommand(async () => await CreatePostDoneAction())
                                                           .ObservesCanExecute(() => _canPost);
                ImageUploadCommand = new Command(async () => await ImageUploadActionAsync());
                GalleryUploadCommand = new Command(async () => await GalleryUploadAction());
                // The four picker commands take the tapped control and branch on whether it is a
                // TimePicker or a DatePicker.
                FromDateAndTimePickerCommand = new Command<object>(FromDateAndTimePickerAction);
                ToDateAndTimePickerCommand = new Command<object>(ToDateAndTimePickerAction);
                CategoryFromDateAndTimePickerCommand = new Command<object>(CategoryFromDateAndTimePickerAction);
                CategoryToDateAndTimePickerCommand = new Command<object>(CategoryToDateAndTimePickerAction);
                // Receives "Floors" or "Category"; any other string is ignored by ShowPopUp.
                PopUpCommand = new Command<string>(async (x) => await ShowPopUp(x));
                PopUpCloseCommand = new Command<string>(ClosePopup);
                PublichSwitchCommand = new Command(PublichSwitchAction);
                FloorButtonCommand = new Command(FloorButtonAction);
                SelectedFloorList = new ObservableCollection<int>();
                AllDisplayCommand = new Command<object>(AllDisplayButtonAction);
                KitchenetteCommand = new Command<object>(AllDisplayButtonAction);
                HallWayCommand = new Command<object>(AllDisplayButtonAction);
                EntranceCommand = new Command<object>(AllDisplayButtonAction);
                WorkspaceCommand = new Command<object>(AllDisplayButtonAction);
                CommonAreaCommand = new Command<object>(AllDisplayButtonAction);
                SelectedItemCategories = new Command<object>(SelectedCategoriesAction);
                SelectedItemFloors = new Command<object>(SelectedItemFloorsAction);
                CreatePostCancelCommand = new Command(CreatePostCancelAction);
                GroupsCommand = new Command(async () => await GroupsAction());
				FloorSelected = new Command<FloorDetails>(FloorSelectedAction);
				DisplaySelected = new Command<PublicDisplay>(PublicDisplaySelected);
				AllFloorsSelectedCommand = new Command(AllFloorsSelected);
				TitleEntryTextChanged = new Command(TitleTextChanged);
				TitleEntryFocused = new Command(TitleEntryFocusedAction);
				TitleEntryUnfocused = new Command(TitleEntryUnfocusedAction);
				DescriptionEntryTextChanged = new Command(DecriptionTextChanged);
				DescriptionEntryFocused = new Command(DecriptionEntryFocusedAction);
				DescriptionEntryUnfocused = new Command(DescriptionEntryUnfocusedAction);
				ProceedCommand = new Command(async () => await ProceedCommandAction());
				PencilCommand = new Command(PencilAction);
                LocationTextChangedCommand = new Command(LocationTextChangedAction);
                LocationUnFocusedCommand = new Command(LocationUnFocusedAction);
                FloatingVisibility = false;
                // Built with IsSelectedImage false, so the first AllFloorsSelected call selects
                // every floor.
                AllFloor = new FloorDetails() { FloorName = AppResources.AllFloorsText, IsSelectedImage = false };
                // Written through the field, so no change notification is raised for it.
                _IsGroupLabelVisible = false;
                TitlePlaceholderText = AppResources.TitleLabel;
                DescriptionPlaceholderText = AppResources.DescriptionOptionalLabel;
                // Set through the field so the SelectedCategoryId setter and its IsCategories side
                // effect do not run. ValidateInput treats 101 as "no category chosen" and shows
                // the empty-category toast.
                _selectedCategoryId = 101;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Runs when the location field loses focus. It shows the location alert if the field was
        /// left empty and hides it otherwise.
        /// </summary>
        private void LocationUnFocusedAction(object obj)
        {
            IsAlertDisplayForLocation = false;
            if (!string.IsNullOrEmpty(FromLocation))
            {
                IsAlertDisplayForLocation = false;
            }
            else
            {
                IsAlertDisplayForLocation = true;
            }
        }

        /// <summary>
        /// The same rule as the unfocus handler, re-applied on each edit. The alert disappears as
        /// soon as any text is typed.
        /// </summary>
        private void LocationTextChangedAction(object obj)
        {
            if (string.IsNullOrEmpty(FromLocation))
            {
                IsAlertDisplayForLocation = true;
            }
            else
            {
                IsAlertDisplayForLocation = false;
            }

        }

        /// <summary>
        /// Gets all data.
        /// </summary>
        /// <returns>The all data.</returns>
        public async Task GetAllData()
        {
            // Loads categories, floors and displays one after another while IsBusy is raised. Each
            // loader handles its own errors and offline state, so a failure in one does not stop
            // the next. Any code that reads Categories, Floors or Displays, such as the edit path
            // in OnNavigatedTo, has to await this first.
            try
            {
                IsBusy = true;
                await GetCategories();
                await GetFloors();
                await GetPublicDisplays();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Floating-label behaviour for the description. If the field is left empty, the label
        /// hides and the optional-description placeholder comes back. If it has text, the label
        /// stays visible.
        /// </summary>
        public void DescriptionEntryUnfocusedAction()
        {
            if (string.IsNullOrEmpty(Description))
            {
                DescriptionLabelVisible = false;
                DescriptionPlaceholderText = AppResources.DescriptionOptionalLabel;
            }
            else
            {
                DescriptionLabelVisible = true;
            }
        }

        /// <summary>
        /// Posted to the main thread. It shows the floating label and clears the placeholder so the
        /// two do not overlap while typing.
        /// </summary>
        public void DecriptionEntryFocusedAction()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DescriptionLabelVisible = true;
                DescriptionPlaceholderText = string.Empty;
            });
        }

        /// <summary>
        /// On each edit, label visibility follows whether the description is empty. The placeholder
        /// is left as it is.
        /// </summary>
        public void DecriptionTextChanged()
        {
            if (string.IsNullOrEmpty(Description))
            {
                DescriptionLabelVisible = false;
            }
            else
            {
                DescriptionLabelVisible = true;
            }
        }

        /// <summary>
        /// Mirrors the description unfocus logic. In addition, it clears the placeholder whenever a
        /// title is present.
        /// </summary>
        public void TitleEntryUnfocusedAction()
        {
            if (string.IsNullOrEmpty(Title))
            {
                TitleLabelVisible = false;
                TitlePlaceholderText = AppResources.TitleLabel;
            }
            else
            {
                TitleLabelVisible = true;
                TitlePlaceholderText = string.Empty;
            }
        }

        /// <summary>
        /// Posted to the main thread. It shows the title label and clears the placeholder.
        /// </summary>
        public void TitleEntryFocusedAction()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TitleLabelVisible = true;
                TitlePlaceholderText = string.Empty;
            });
        }

        /// <summary>
        /// The first non-empty title reveals the create button at full opacity. The
        /// IsCreatePostVisible check keeps later keystrokes from re-raising it. Clearing the title
        /// only hides the floating label.
        /// </summary>
        public void TitleTextChanged()
        {
            if (string.IsNullOrEmpty(Title))
            {
                TitleLabelVisible = false;
            }
            else
            {
                TitleLabelVisible = true;
                if (!IsCreatePostVisible)
                {
                    CreatePostDoneButtonOpacity = 1;
                    IsCreatePostVisible = true;
                }
            }
        }

        /// <summary>
        /// Toggles every floor through AllFloor. If not all floors are selected yet, it marks
        /// AllFloor and each floor and rebuilds SelectedFloors from Floors, creating the list if
        /// needed. If all are already selected, it unmarks them and empties SelectedFloors. It does
        /// nothing while Floors is null.
        /// </summary>
        public void AllFloorsSelected()
        {
            if (Floors != null)
            {
                if (!AllFloor.IsSelectedImage)
                {
                    AllFloor.IsSelectedImage = true;

                    if (SelectedFloors != null)
                    {
                        SelectedFloors?.Clear();
                    }
                    else
                    {
                        SelectedFloors = new List<FloorDetails>();
                    }
                    foreach (FloorDetails floor in Floors)
                    {
                        floor.IsSelectedImage = true;
                        SelectedFloors.Add(floor);
                    }
                }
                else
                {
                    AllFloor.IsSelectedImage = false;
                    foreach (FloorDetails floor in Floors)
                    {
                        floor.IsSelectedImage = false;
                        SelectedFloors.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Toggles one display; a null argument is ignored. Removal matches by Name, so an entry
        /// that is a different object with the same name is also removed. Selecting appends the
        /// display and creates SelectedDisplays on first use.
        /// </summary>
        public void PublicDisplaySelected(PublicDisplay display)
        {
            if (display != null)
            {
                if (SelectedDisplays == null)
                {
                    SelectedDisplays = new List<PublicDisplay>();
                }

                if (display.IsSelected)
                {
                    PublicDisplay pd = SelectedDisplays.FirstOrDefault(x => x.Name.Equals(display.Name));

                    if (pd != null)
                    {
                        SelectedDisplays.Remove(pd);
                    }

                    display.IsSelected = false;
                }
                else
                {
                    display.IsSelected = true;
                    SelectedDisplays.Add(display);
                }
            }
        }

        /// <summary>
        /// Toggles one floor. Deselecting removes the entry with the same FloorId and clears
        /// AllFloor. Selecting adds the floor and turns AllFloor on once the count reaches
        /// Floors.Count. For example, with four floors and three already chosen, the fourth tap
        /// brings the count to 4 and marks AllFloor.
        /// </summary>
        public void FloorSelectedAction(FloorDetails floor)
        {
            if (floor.IsSelectedImage)
            {
                floor.IsSelectedImage = false;

                FloorDetails f = SelectedFloors.FirstOrDefault(x => x.FloorId.Equals(floor.FloorId));
                if (f != null)
                {
                    SelectedFloors.Remove(f);
                }

                if (AllFloor.IsSelectedImage)
                {
                    AllFloor.IsSelectedImage = false;
                }

            }
            else
            {
                floor.IsSelectedImage = true;

                if (SelectedFloors == null)
                {
                    SelectedFloors = new List<FloorDetails>();
                    SelectedFloors.Add(floor);
                }
                else
                {
                    SelectedFloors.Add(floor);
                    if (SelectedFloors.Count == Floors.Count)
                    {
                        AllFloor.IsSelectedImage = true;
                    }
                }
            }
        }


        /// <summary>
        /// Sets the upload-related flags before the picker runs, so the view switches layout even
        /// if the user cancels.
        /// </summary>
        private async Task GalleryUploadAction()
        {
            IsSendPostSwitch = true;
            ImageUploadLine = false;
            await PickPhotoFromGallery();
        }

        /// <summary>
        /// The camera counterpart of GalleryUploadAction, with the same flag changes before
        /// awaiting the capture.
        /// </summary>
        private async Task ImageUploadActionAsync()
        {
            IsSendPostSwitch = true;
            ImageUploadLine = false;
            await TakePhotoFromCamera();
        }
        /// <summary>
        /// Picks from the gallery under the _isNavigated guard. Whatever the outcome, the finally
        /// block hides the floating buttons, clears the guard and ends the busy state.
        /// </summary>
        private async Task PickPhotoFromGallery()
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
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                FloatingVisibility = false;
                _isNavigated = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Displays the newest image bytes. A null argument, such as a cancelled pick, keeps the
        /// earlier bytes, and those are shown again if present. If no bytes have ever been set, the
        /// view is left as it was.
        /// </summary>
        private void PhotoMethod(byte[] cropedData)
        {
            try
            {
                if (cropedData != null)
                {
                    croped = cropedData;
                }
                if (croped != null)
                {
                    // The stream factory reads the croped field each time it runs, not a copy
                    // taken here, and opens a fresh MemoryStream on every call.
                    PostImage = ImageSource.FromStream(() => new MemoryStream(croped));
                    IsUploadPhotoView = false;
                    IsPostImageEnabled = true;

                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

            }
        }

        /// <summary>
        /// Passes the camera result to PhotoMethod. Whether or not it fails, it then hides the
        /// floating buttons and clears IsBusy.
        /// </summary>
        private async Task TakePhotoFromCamera()
        {
            try
            {
                IsBusy = true;
                PhotoMethod(await CoreAppData.GetInstance.TakePhotoFromCamera());
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                FloatingVisibility = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Branches on the sender's type. A TimePicker is reopened (unfocused first if it already
        /// has focus, then focused) and preset from ActualFromTimePickerLabel. Any other object
        /// goes to FromDatePicker. A null sender throws at GetType, and the catch reports it.
        /// </summary>
        private void FromDateAndTimePickerAction(object obj)
        {
            try
            {
                if (obj.GetType() == typeof(TimePicker))
                {
                    TimePicker picker = (TimePicker)obj;

                    IsFromTimePicker = true;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (picker.IsFocused)
                        {
                            picker.Unfocus();
                        }
                        picker.Focus();
                    });
                    // On UWP no Unfocused handler is attached, so this method does not commit a
                    // time there.
                    if (Device.RuntimePlatform != "UWP")
                    {
                        if (DateTime.TryParseExact(ActualFromTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime oDate))
                        {
                            TimeSpan time = oDate.TimeOfDay;
                            picker.Time = time;
                        }
                        // The handler variable is declared before it is assigned so the lambda can
                        // refer to itself and unsubscribe after its first run. This gives one
                        // commit per opening of the picker.
                        EventHandler<FocusEventArgs> handler = null;
                        handler = (sender, args) =>
                        {
                            FromTimePicker(picker);
                            picker.Unfocused -= handler;
                        };
                        picker.Unfocused += handler;
                    }
                }
                else
                {
                    FromDatePicker(obj);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

            }
        }

        /// <summary>
        /// On UWP it opens an RgCalendar limited to now through six months ahead, preselected with
        /// the parsed label, and commits only when the popup returns IsOK. Elsewhere it focuses the
        /// native DatePicker, presets it from the label, and commits in a one-shot Unfocused
        /// handler.
        /// </summary>
        private void FromDatePicker(object obj)
        {
            if (Device.RuntimePlatform == "UWP")
            {
                if (DateTime.TryParseExact(FromDatePickerLabel, jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime date))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        RgCalendarModel data = await CoreAppData.GetInstance.RgCalendar(DateTime.Now, DateTime.Now.AddMonths(6), date);
                        if (data.IsOK)
                        {
                            UWP_FromDatePicker(data.SelectedDate);
                        }
                    });
                }
                // This early return keeps UWP from also running the native DatePicker path below.
                return;
            }
            if (obj.GetType() == typeof(DatePicker))
            {
                DatePicker picker = (DatePicker)obj;

                IsFromDatePicker = true;
                Device.BeginInvokeOnMainThread(() =>
                {
                    picker.Focus();
                });
                // If the label still holds placeholder text it will not parse, and the picker
                // keeps its own current date.
                if (DateTime.TryParseExact(FromDatePickerLabel, jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime oDate))
                {
                    picker.Date = oDate;
                }
                EventHandler<FocusEventArgs> handler = null;
                handler = (sender, args) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BulletinAppData.GetInstance.IsPickerTapped = true;
                        // Committing From day D stores the label with '-' replaced by '/' and the
                        // yyyymmdd string. It also sets MinToDate to D and moves the To label and
                        // _postToDate to D plus one day. The To time is left unchanged.
                        FromDatePickerLabel = picker.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                        _postFromDate = picker.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                        FromDatePickerLabelColor = "#252525";
                        IsFromDatePicker = false;
                        MinToDate = picker.Date;
                        ToDatePickerLabel = picker.Date.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                        _postToDate = picker.Date.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                    });
                    picker.Unfocused -= handler;
                };
                picker.Unfocused += handler;
            }
        }

        /// <summary>
        /// Applies the same commit as the native handler for a date returned by the UWP calendar,
        /// including moving the To date to the next day.
        /// </summary>
        private void UWP_FromDatePicker(DateTime date)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BulletinAppData.GetInstance.IsPickerTapped = true;
                FromDatePickerLabel = date.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                _postFromDate = date.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                FromDatePickerLabelColor = "#252525";
                IsFromDatePicker = false;
                MinToDate = date.Date;
                ToDatePickerLabel = date.Date.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                _postToDate = date.Date.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
            });
        }

        /// <summary>
        /// Commits the From time. When the From and To labels show the same day, a time later than
        /// the parsed To time is refused with the SelectedFromTimeAlert toast; From 15:00 against
        /// To 14:00 keeps the old value. TryParseExact with a time-only format gives today's date,
        /// the same as DateTime.Today.Add(time), so only the times are compared.
        /// </summary>
        private void FromTimePicker(TimePicker picker)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BulletinAppData.GetInstance.IsPickerTapped = true;
                TimeSpan time = picker.Time;
                DateTime dt = DateTime.Today.Add(time);
                // If ActualtoTimePickerLabel does not parse, no time is stored, but the colour and
                // IsFromTimePicker still change below.
                if (DateTime.TryParseExact(ActualtoTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime categoryDt))
                {
                    if (FromDatePickerLabel == ToDatePickerLabel)
                    {
                        if (dt > categoryDt)
                        {
                            PlatformCheck();
                        }
                        else
                        {
                            // The Actual label keeps the full text for later parsing, the shown
                            // label drops leading '0' characters, and _postFromTime takes
                            // TimeSpan.ToString. For example, 9 hours 5 minutes becomes
                            // "09:05:00".
                            ActualFromTimePickerLabel = FromTimePickerLabel = dt.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                            FromTimePickerLabel = FromTimePickerLabel.TrimStart('0');
                            _postFromTime = time.ToString();
                        }
                    }
                    else
                    {
                        ActualFromTimePickerLabel = FromTimePickerLabel = dt.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        FromTimePickerLabel = FromTimePickerLabel.TrimStart('0');
                        _postFromTime = time.ToString();
                    }
                }
                FromTimePickerLabelColor = "#252525";
                IsFromTimePicker = false;
            });
        }

        /// <summary>
        /// A To time can only be picked after a To date. A label still equal to the DateFormats
        /// date placeholder means no date was chosen, so a SelectToDateAlertText toast is shown
        /// instead.
        /// </summary>
        private void ToDateAndTimePickerAction(object obj)
        {
            try
            {
                if (obj.GetType() == typeof(TimePicker))
                {
                    if (ToDatePickerLabel != jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString)
                    {
                        ToTimePickerValidation(obj);
                    }
                    else
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.SelectToDateAlertText);
                    }
                }
                else
                {
                    ToDatePickerValidation(obj);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Only a DatePicker is handled. It refuses to open while MinToDate is still
        /// DateTime.MinValue. UWP uses the calendar popup; other platforms reopen the native picker
        /// and hand off to TODatePlat.
        /// </summary>
        private void ToDatePickerValidation(object obj)
        {
            if (obj.GetType() == typeof(DatePicker))
            {
                if (MinToDate != DateTime.MinValue)
                {
                    if (Device.RuntimePlatform == "UWP")
                    {
                        UWPToDate();
                    }
                    else
                    {
                        DatePicker picker = (DatePicker)obj;

                        IsToDatePicker = true;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (picker.IsFocused)
                            {
                                picker.Unfocus();
                            }
                            picker.Focus();
                        });
                        TODatePlat(picker);
                    }
                }
                else
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.SelectFromDateAlertText);
                }

            }
        }

        /// <summary>
        /// Opens the UWP calendar limited to MinToDate through six months and one day from now,
        /// preselected with the parsed To label. It does nothing if that label does not parse.
        /// </summary>
        private void UWPToDate()
        {
            if (DateTime.TryParseExact(ToDatePickerLabel, jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime oDate))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    RgCalendarModel data = await CoreAppData.GetInstance.RgCalendar(MinToDate, DateTime.Now.AddMonths(6).AddDays(1), oDate);
                    if (data.IsOK)
                    {
                        UWP_ToDatePicker(data.SelectedDate);
                    }
                });
            }
        }

        /// <summary>
        /// Presets the picker's date and MinimumDate only when the To label parses. The one-shot
        /// commit handler is attached either way on platforms other than UWP.
        /// </summary>
        private void TODatePlat(DatePicker picker)
        {
            if (Device.RuntimePlatform != "UWP")
            {
                if (DateTime.TryParseExact(ToDatePickerLabel, jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime oDate))
                {
                    picker.Date = oDate;
                    picker.MinimumDate = MinToDate;
                }
                EventHandler<FocusEventArgs> handler = null;
                handler = (sender, args) =>
                {
                    BulletinAppData.GetInstance.IsPickerTapped = true;
                    TODate(picker);
                    picker.Unfocused -= handler;
                };
                picker.Unfocused += handler;
            }
        }

        /// <summary>
        /// Refuses a To date on the same day as From when the stored To time is earlier than the
        /// From time. In that case it shows SelectedDateAlertText and leaves IsToDatePicker true.
        /// Both times must parse for the refusal; if either one fails, the date is accepted. An
        /// accepted date stores both formats and marks the label as chosen.
        /// </summary>
        private void TODate(DatePicker picker)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (picker.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/") == FromDatePickerLabel)
                {
                    if (DateTime.TryParseExact(ActualtoTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime toTime) && DateTime.TryParseExact(ActualFromTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fromTime) && toTime.TimeOfDay < fromTime.TimeOfDay)
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.SelectedDateAlertText);
                        return;
                    }
                }
                _postToDate = picker.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                ToDatePickerLabel = picker.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                ToDatePickerLabelColor = "#252525";
                IsToDatePicker = false;
            });
        }

        /// <summary>
        /// The UWP form of TODate, applied to the calendar result with the same same-day time
        /// check.
        /// </summary>
        private void UWP_ToDatePicker(DateTime date)
        {
            BulletinAppData.GetInstance.IsPickerTapped = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (date.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/") == FromDatePickerLabel)
                {
                    if (DateTime.TryParseExact(ActualtoTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime toTime) && DateTime.TryParseExact(ActualFromTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fromTime) && toTime.TimeOfDay < fromTime.TimeOfDay)
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.SelectedDateAlertText);
                        return;
                    }
                }
                _postToDate = date.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                ToDatePickerLabel = date.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                ToDatePickerLabelColor = "#252525";
                IsToDatePicker = false;
            });
        }

        /// <summary>
        /// The caller has already checked the type, so the cast holds. When From and To labels show
        /// the same day, ToTimePicker enforces ordering. On different days the time is committed
        /// without any comparison.
        /// </summary>
        private void ToTimePickerValidation(object obj)
        {
            TimePicker picker = (TimePicker)obj;

            IsToTimePicker = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (picker.IsFocused)
                {
                    picker.Unfocus();
                }
                picker.Focus();
            });

            if (Device.RuntimePlatform != "UWP")
            {
                if (DateTime.TryParseExact(ActualtoTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime oDate))
                {
                    TimeSpan time = oDate.TimeOfDay;
                    picker.Time = time;
                }
                EventHandler<FocusEventArgs> handler = null;
                handler = (sender, args) =>
                {
                    BulletinAppData.GetInstance.IsPickerTapped = true;
                    if (FromDatePickerLabel == ToDatePickerLabel)
                    {
                        ToTimePicker(picker);
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TimeSpan time = picker.Time;
                            DateTime dt = DateTime.Today.Add(time);
                            ActualtoTimePickerLabel = ToTimePickerLabel = dt.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                            ToTimePickerLabel = ToTimePickerLabel.TrimStart('0');
                            _postToTime = time.ToString();
                            ToTimePickerLabelColor = "#252525";
                            IsToTimePicker = false;
                        });
                    }
                    picker.Unfocused -= handler;
                };
                picker.Unfocused += handler;
            }
        }

        /// <summary>
        /// Accepts only a To time strictly later than the parsed From time. From 10:00 with To
        /// 10:00 gives the SelectedTimeAlertText toast. If the From label does not parse, nothing
        /// is stored and no toast appears.
        /// </summary>
        private void ToTimePicker(TimePicker picker)
        {
            TimeSpan time = picker.Time;
            DateTime dt = DateTime.Today.Add(time);
            if (DateTime.TryParseExact(ActualFromTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fromTime))
            {
                if (fromTime < dt)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ActualtoTimePickerLabel = ToTimePickerLabel = dt.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        ToTimePickerLabel = ToTimePickerLabel.TrimStart('0');
                        _postToTime = time.ToString();
                        ToTimePickerLabelColor = "#252525";
                        IsToTimePicker = false;
                    });
                }
                else
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.SelectedTimeAlertText);
                }
            }
        }

        /// <summary>
        /// The event-time counterpart of the post pickers, writing the _event... fields and
        /// Category labels. Two separate type checks are used instead of an else, so an object that
        /// is neither picker type is ignored.
        /// </summary>
        private void CategoryFromDateAndTimePickerAction(object obj)
        {
            try
            {
                if (obj.GetType() == typeof(TimePicker))
                {
                    TimePicker picker = (TimePicker)obj;

                    IsCategoryFromTimePicker = true;
                    CategoryFromTimePickerFocus(picker);

                    if (Device.RuntimePlatform != "UWP")
                    {
                        if (DateTime.TryParseExact(ActualCategoryFromTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime oDate))
                        {
                            TimeSpan time = oDate.TimeOfDay;
                            picker.Time = time;
                        }

                        EventHandler<FocusEventArgs> handler = null;
                        handler = (sender, args) =>
                        {
                            CategoryFromTime(picker);
                            picker.Unfocused -= handler;
                        };
                        picker.Unfocused += handler;
                    }
                }
                // On UWP the event From date goes through the RgCalendar popup. Elsewhere it
                // reopens the native picker and lets CategoryFromDate attach the commit handler.
                if (obj.GetType() == typeof(DatePicker))
                {
                    if (Device.RuntimePlatform == "UWP")
                    {
                        CategoryFromDate_UWP();
                    }
                    else
                    {
                        DatePicker picker = (DatePicker)obj;

                        IsCategoryFromDatePicker = true;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (picker.IsFocused)
                            {
                                picker.Unfocus();
                            }
                            picker.Focus();
                        });
                        CategoryFromDate(picker);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Opens the UWP calendar limited to now through six months ahead, preselected with the
        /// parsed event From label. It commits through UWP_CategoryFromDate only when the popup
        /// returns IsOK.
        /// </summary>
        private void CategoryFromDate_UWP()
        {
            if (DateTime.TryParseExact(CategoryFromDatePickerLabel, jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime oDate))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    RgCalendarModel data = await CoreAppData.GetInstance.RgCalendar(DateTime.Now, DateTime.Now.AddMonths(6), oDate);
                    if (data.IsOK)
                    {
                        UWP_CategoryFromDate(data.SelectedDate);
                    }
                });
            }
        }

        /// <summary>
        /// Unfocuses a picker that already has focus before focusing it again, so the native dialog
        /// reopens on repeated taps.
        /// </summary>
        private void CategoryFromTimePickerFocus(TimePicker picker)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (picker.IsFocused)
                {
                    picker.Unfocus();
                }
                picker.Focus();
            });
        }

        /// <summary>
        /// Same rule as FromTimePicker, applied to the event labels and _eventFromTime. On the same
        /// day, a From time later than the parsed event To time is refused. If the event To label
        /// does not parse, nothing is stored, but the colour and flag still change.
        /// </summary>
        private void CategoryFromTime(TimePicker picker)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TimeSpan time = picker.Time;
                DateTime dt = DateTime.Today.Add(time);
                if (DateTime.TryParseExact(ActualCategoryToTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime categoryDt))
                {
                    if (CategoryFromDatePickerLabel == CategoryToDatePickerLabel)
                    {
                        if (dt > categoryDt)
                        {
                            PlatformCheck();
                        }
                        else
                        {
                            ActualCategoryFromTimePickerLabel = CategoryFromTimePickerLabel = dt.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                            CategoryFromTimePickerLabel = CategoryFromTimePickerLabel.TrimStart('0');
                            _eventFromTime = time.ToString();
                        }
                    }
                    else
                    {
                        ActualCategoryFromTimePickerLabel = CategoryFromTimePickerLabel = dt.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        CategoryFromTimePickerLabel = CategoryFromTimePickerLabel.TrimStart('0');
                        _eventFromTime = time.ToString();
                    }
                }
                CategoryFromTimePickerLabelColor = "#252525";
                IsCategoryFromTimePicker = false;
            });
        }

        /// <summary>
        /// Shows only the SelectedFromTimeAlert toast. ValidateInput reuses it to reject an edited
        /// post whose end date is already in the past.
        /// </summary>
        private void PlatformCheck()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.SelectedFromTimeAlert);
        }

        /// <summary>
        /// Presets the picker from the event From label when it parses, then commits on first
        /// unfocus. Committing day D sets EventMinToDate to D and moves the event To label and
        /// _eventToDate to D plus one day.
        /// </summary>
        private void CategoryFromDate(DatePicker picker)
        {
            if (DateTime.TryParseExact(CategoryFromDatePickerLabel, jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime oDate))
            {
                picker.Date = oDate;
            }

            EventHandler<FocusEventArgs> handler = null;
            handler = (sender, args) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    _eventFromDate = picker.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                    CategoryFromDatePickerLabel = picker.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                    CategoryFromDatePickerLabelColor = "#252525";
                    IsCategoryFromDatePicker = false;
                    EventMinToDate = picker.Date;
                    CategoryToDatePickerLabel = picker.Date.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                    _eventToDate = picker.Date.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                });
                picker.Unfocused -= handler;
            };
            picker.Unfocused += handler;
        }

        /// <summary>
        /// Applies the event From date commit for a date chosen in the UWP calendar, including the
        /// next-day To date.
        /// </summary>
        private void UWP_CategoryFromDate(DateTime date)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                _eventFromDate = date.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                CategoryFromDatePickerLabel = date.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                CategoryFromDatePickerLabelColor = "#252525";
                IsCategoryFromDatePicker = false;
                EventMinToDate = date.Date;
                CategoryToDatePickerLabel = date.Date.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                _eventToDate = date.Date.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
            });
        }

        /// <summary>
        /// An event To time requires an event To date first. The label is compared with the
        /// DateFormats date placeholder, the same way the post To picker does it.
        /// </summary>
        private void CategoryToDateAndTimePickerAction(object obj)
        {
            try
            {
                if (obj.GetType() == typeof(TimePicker))
                {
                    if (CategoryToDatePickerLabel != jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString)
                    {
                        CategoryToTimeValidation(obj);
                    }
                    else
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.SelectToDateAlertText);
                    }
                }
                else
                {
                    CategoryToDateValidation(obj);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Refuses to open while EventMinToDate is still DateTime.MinValue. Otherwise it presets
        /// the picker's date and minimum from the label and EventMinToDate, then commits through
        /// CategoryToDate on first unfocus.
        /// </summary>
        private void CategoryToDateValidation(object obj)
        {
            if (obj.GetType() == typeof(DatePicker))
            {
                if (EventMinToDate != DateTime.MinValue)
                {
                    if (Device.RuntimePlatform == "UWP")
                    {
                        CategoryToDate_UWP();
                    }
                    else
                    {
                        DatePicker picker = (DatePicker)obj;

                        IsCategoryToDatePicker = true;
                        CategoryToDateFocus(picker);
                        if (DateTime.TryParseExact(CategoryToDatePickerLabel, jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime oDate))
                        {
                            picker.Date = oDate;
                            picker.MinimumDate = EventMinToDate;
                        }
                        EventHandler<FocusEventArgs> handler = null;
                        handler = (sender, args) =>
                        {
                            CategoryToDate(picker);
                            picker.Unfocused -= handler;
                        };
                        picker.Unfocused += handler;
                    }
                }
                else
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.SelectFromDateAlertText);
                }
            }
        }

        /// <summary>
        /// Opens the UWP calendar limited to EventMinToDate through six months and one day from
        /// now. It does nothing if the event To label does not parse.
        /// </summary>
        private void CategoryToDate_UWP()
        {
            if (DateTime.TryParseExact(CategoryToDatePickerLabel, jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime oDate))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    RgCalendarModel data = await CoreAppData.GetInstance.RgCalendar(EventMinToDate, DateTime.Now.AddMonths(6).AddDays(1), oDate);
                    if (data.IsOK)
                    {
                        UWP_CategoryToDate(data.SelectedDate);
                    }
                });
            }
        }

        /// <summary>
        /// Same unfocus-then-focus sequence as CategoryFromTimePickerFocus, so the date dialog
        /// reopens on each tap.
        /// </summary>
        private void CategoryToDateFocus(DatePicker picker)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (picker.IsFocused)
                {
                    picker.Unfocus();
                }
                picker.Focus();
            });
        }

        /// <summary>
        /// Refuses an event To date equal to the event From day when the parsed To time is earlier
        /// than the From time, and shows SelectedDateAlertText. If either time fails to parse, the
        /// date is accepted.
        /// </summary>
        private void CategoryToDate(DatePicker picker)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (picker.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/") == CategoryFromDatePickerLabel)
                {
                    if (DateTime.TryParseExact(ActualCategoryToTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime toTime) && DateTime.TryParseExact(ActualCategoryFromTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fromTime) && toTime.TimeOfDay < fromTime.TimeOfDay)
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.SelectedDateAlertText);
                        return;
                    }
                }
                CategoryToDatePickerLabel = picker.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                _eventToDate = picker.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                CategoryToDatePickerLabelColor = "#252525";
                IsCategoryToDatePicker = false;
            });
        }

        /// <summary>
        /// The UWP form of CategoryToDate, applied to the calendar result.
        /// </summary>
        private void UWP_CategoryToDate(DateTime date)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (date.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/") == CategoryFromDatePickerLabel)
                {
                    if (DateTime.TryParseExact(ActualCategoryToTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime toTime) && DateTime.TryParseExact(ActualCategoryFromTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fromTime) && toTime.TimeOfDay < fromTime.TimeOfDay)
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.SelectedDateAlertText);
                        return;
                    }
                }
                CategoryToDatePickerLabel = date.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                _eventToDate = date.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                CategoryToDatePickerLabelColor = "#252525";
                IsCategoryToDatePicker = false;
            });
        }

        /// <summary>
        /// On the same event day, CategoryToTime enforces that To is later than From. On different
        /// days the time is stored directly. As with the post pickers, no commit handler is
        /// attached on UWP.
        /// </summary>
        private void CategoryToTimeValidation(object obj)
        {
            TimePicker picker = (TimePicker)obj;

            IsCategoryToTimePicker = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (picker.IsFocused)
                {
                    picker.Unfocus();
                }
                picker.Focus();
            });
            if (Device.RuntimePlatform != "UWP")
            {
                if (DateTime.TryParseExact(ActualCategoryToTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime oDate))
                {
                    TimeSpan time = oDate.TimeOfDay;
                    picker.Time = time;
                }
                EventHandler<FocusEventArgs> handler = null;
                handler = (sender, args) =>
                {
                    if (CategoryFromDatePickerLabel == CategoryToDatePickerLabel)
                    {
                        CategoryToTime(picker);
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            TimeSpan time = picker.Time;
                            DateTime dt = DateTime.Today.Add(time);
                            ActualCategoryToTimePickerLabel = CategoryToTimePickerLabel = dt.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                            CategoryToTimePickerLabel = CategoryToTimePickerLabel.TrimStart('0');
                            _eventToTime = time.ToString();
                            CategoryToTimePickerLabelColor = "#252525";
                            IsCategoryToTimePicker = false;
                        });
                    }
                    picker.Unfocused -= handler;
                };
                picker.Unfocused += handler;
            }
        }

        /// <summary>
        /// Accepts only a To time strictly later than the parsed event From time, so equal times
        /// are refused with SelectedTimeAlertText. If the From label does not parse, nothing
        /// happens.
        /// </summary>
        private void CategoryToTime(TimePicker picker)
        {
            TimeSpan time = picker.Time;
            DateTime dt = DateTime.Today.Add(time);
            if (DateTime.TryParseExact(ActualCategoryFromTimePickerLabel, jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fromTime))
            {
                if (fromTime < dt)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ActualCategoryToTimePickerLabel = CategoryToTimePickerLabel = dt.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        CategoryToTimePickerLabel = CategoryToTimePickerLabel.TrimStart('0');
                        _eventToTime = time.ToString();
                        CategoryToTimePickerLabelColor = "#252525";
                        IsCategoryToTimePicker = false;
                    });
                }
                else
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.SelectedTimeAlertText);
                }
            }
        }

        /// <summary>
        /// "Floors" only raises IsFloorPopUp. "Category" opens the category popup unless
        /// CoreAppData.RgPluginWait is set, and wires its selection message back to
        /// SelectedCategoriesAction. Any other key does nothing.
        /// </summary>
        public async Task ShowPopUp(string obj)
        {
            switch (obj)
            {
                case "Floors":
                    IsFloorPopUp = true;
                    break;
                case "Category":
                    if (!CoreAppData.RgPluginWait)
                    {
                        // Unsubscribing before subscribing means repeated openings leave exactly
                        // one handler, so one selection is applied once.
                        MessagingCenter.Unsubscribe<CategorySelectionPopUp, BulletinCategories>(this, "SelectPostCategory");
                        MessagingCenter.Subscribe<CategorySelectionPopUp, BulletinCategories>(this, "SelectPostCategory", (sender, arg) =>
                        {
                            SelectedCategoriesAction(arg);
                        });
                        // Passes the current id so the popup can mark the chosen category; it is
                        // still 101 before any choice.
                        var Popup = new CategorySelectionPopUp(Categories, _selectedCategoryId);
                        await PopupNavigation.Instance.PushAsync(Popup);
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the flag that matches the popup key. Unknown keys are ignored.
        /// </summary>
        public void ClosePopup(string obj)
        {
            switch (obj)
            {
                case "Category":
                    IsCategories = false;
                    break;
                case "Floors":
                    IsFloorPopUp = false;
                    break;
            }
        }

        /// <summary>
        /// Runs only with internet access; offline it shows the no-connectivity alert and leaves
        /// Categories unchanged. Categories is rebuilt from the service result on every call. For a
        /// new post, the category label is reset to the prompt text.
        /// </summary>
        public async Task GetCategories()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    List<BulletinCategories> categoryTypeList = new List<BulletinCategories>((await _servicesListBulletin.GetBulletinCategoriesAsync(string.Empty, string.Empty)).CategoriesList);

                    Categories = new List<BulletinCategories>();
                    if (!BulletinAppData.GetInstance.IsPostEdit)
                    {
                        SelectedCategory = AppResources.CategoryCheckLabel;
                    }

                    foreach (BulletinCategories item in categoryTypeList)
                    {
                        item.Name = item.MobileCategoryName;
                        item.SelectedColorr = "#252525";
                        item.SelectedTabColor = "Transparent";
                        // Every returned category gets Name from MobileCategoryName and default
                        // colours, but only those with IsEnable equal to 1 are kept.
                        if (item.IsEnable == 1)
                        {
                            Categories.Add(item);
                        }
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Loads floors when online. A null FloorList leaves Floors as it was. An empty list turns
        /// the public switch off and clears IsFloors.
        /// </summary>
        public async Task GetFloors()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    FloorDetailsList floorTypeList = await _servicesListBulletin.GetFloorListasync(string.Empty, string.Empty);
                    if (floorTypeList.FloorList != null)
                    {
                        if (floorTypeList.FloorList.Count > 0)
                        {
                            // Sorting by FloorId fixes the order that SelectedFloorList indices
                            // refer to.
                            var sortFloorTypeList = new List<FloorDetails>(floorTypeList.FloorList).OrderBy(f => f.FloorId)
                                                    .ToList();
                            Floors = new List<FloorDetails>(sortFloorTypeList);
                            IsFloors = true;
                        }
                        else
                        {
                            IsSelectedPublicSwitch = false;
                            IsFloors = false;
                        }
                    }

                    // New posts start with every floor selected. Edits leave the selection to
                    // SetFloors, which works from the post's stored floors.
                    if (!BulletinAppData.GetInstance.IsPostEdit)
                    {
                        GetFloorsByPublicSwitch();
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        /// <summary>
        /// Loads area names when online. Displays is rebuilt only if every level of the response is
        /// non-null and the name list is not empty; otherwise the previous Displays stays.
        /// </summary>
        public async Task GetPublicDisplays()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    PublicDisplayData displayTypeList = await _servicesListBulletin.GetPublicDisplays(string.Empty);
                    if (displayTypeList != null)
                    {
                        if (displayTypeList.PublicDisplays != null)
                        {
                            if (displayTypeList.PublicDisplays.AreaNames != null)
                            {
                                var displayData = new List<string>(displayTypeList.PublicDisplays.AreaNames);
                                if (displayData.Count > 0)
                                {
                                    GetPublicDisplaysExt(displayData);
                                }
                            }
                        }
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Wraps each name in a new PublicDisplay. For a new post, every display is marked selected
        /// and appended to SelectedDisplays, which is created if null but not cleared first.
        /// </summary>
        public void GetPublicDisplaysExt(List<string> displayData)
        {
            Displays = new List<PublicDisplay>();
            foreach (var display in displayData)
            {
                Displays.Add(new PublicDisplay() { Name = display });
            }

            if (!BulletinAppData.GetInstance.IsPostEdit)
            {
                if (SelectedDisplays == null)
                {
                    SelectedDisplays = new List<PublicDisplay>();
                }

                foreach (PublicDisplay item in Displays)
                {
                    item.IsSelected = true;
                    SelectedDisplays.Add(item);
                }
            }
        }

        /// <summary>
        /// Applies a category picked in the popup: it stores the name and id and sets the label
        /// colour. Only id 2 shows the location field, and the location alert is reset then.
        /// </summary>
        public void SelectedCategoriesAction(object sender)
        {
            BulletinCategories bulletinCategories = sender as BulletinCategories;
            SelectedCategory = bulletinCategories.Name;
            SelectedCategoryColor = "#252525";
            _selectedCategoryId = bulletinCategories.CategoryId;
            if (_selectedCategoryId == 2)
            {
                IsLocationVisible = true;
                IsAlertDisplayForLocation = false;
            }
            else
            {
                IsLocationVisible = false;
            }
        }

        /// <summary>
        /// Turning the switch on shows floors and re-selects them and all displays. Turning it off
        /// only hides the floors and keeps the selections, which CreatePostDoneAction then ignores
        /// for FloorId.
        /// </summary>
        public void PublichSwitchAction()
        {
            if (IsSelectedPublicSwitch)
            {
                IsFloorVisible = true;
                GetFloorsByPublicSwitch();
                GetPublicDisplaysByPublicSwitch();
            }
            else
            {
                IsFloorVisible = false;
            }
        }

        /// <summary>
        /// Resets the display selection to every loaded display, clearing an existing list first.
        /// With Displays null, the selection ends up empty.
        /// </summary>
        public void GetPublicDisplaysByPublicSwitch()
        {
            if (SelectedDisplays == null)
            {
                SelectedDisplays = new List<PublicDisplay>();
            }
            else
            {
                SelectedDisplays?.Clear();
            }
            if (Displays != null)
            {
                foreach (PublicDisplay item in Displays)
                {
                    item.IsSelected = true;
                    SelectedDisplays.Add(item);
                }
            }
        }

        /// <summary>
        /// An existing floor selection is only re-marked. With no list yet, a new one is created
        /// and AllFloorsSelected fills it with every floor, then AllFloor is forced on.
        /// </summary>
        public void GetFloorsByPublicSwitch()
        {
            if (SelectedFloors != null)
            {
                foreach (FloorDetails item in SelectedFloors)
                {
                    item.IsSelectedImage = true;
                }
            }
            else
            {
                SelectedFloors = new List<FloorDetails>();
                AllFloorsSelected();
                AllFloor.IsSelectedImage = true;
            }
        }

        /// <summary>
        /// Closes the floor popup and rebuilds SelectedFloor as comma-joined names in tap order.
        /// For example, indices 0 and 2 over floors named A, B and C give "A,C". The label colour
        /// then reflects whether anything is selected.
        /// </summary>
        public void FloorButtonAction()
        {
            IsFloorPopUp = false;
            PublicDisplayListVisible = true;
            SelectedFloor = string.Empty;
            try
            {
                for (int i = 0; i < SelectedFloorList.Count; i++)
                {
                    FloorDetails getFloorDetails = Floors[SelectedFloorList[i]];
                    if (i == SelectedFloorList.Count - 1)
                    {
                        SelectedFloor += getFloorDetails.FloorName.ToString();
                    }
                    else
                    {
                        SelectedFloor += getFloorDetails.FloorName.ToString() + ",";
                    }
                }
                if (SelectedFloor != string.Empty)
                {
                    SelectedFloorColor = "#252525";
                }
                else
                {
                    SelectedFloorColor = "#BBBBBB";
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            // Runs even after an exception in the loop, so the display list is always rebuilt.
            GetPubilcDisplayList();
        }

        /// <summary>
        /// Toggles the floor's position in SelectedFloorList. SelectedFloor briefly shows the
        /// tapped floor's name until FloorButtonAction rebuilds the label. Remove takes out the
        /// first matching index.
        /// </summary>
        public void SelectedItemFloorsAction(object sender)
        {
            FloorDetails floorDetails = sender as FloorDetails;
            SelectedFloor = floorDetails.FloorName;
            var i = Floors.IndexOf(floorDetails);
            if (!floorDetails.IsSelectedImage)
            {
                floorDetails.IsSelectedImage = true;
                SelectedFloorList.Add(i);
            }
            else
            {
                floorDetails.IsSelectedImage = false;
                SelectedFloorList.Remove(i);
            }
        }

        /// <summary>
        /// Builds one display prompt per selected floor, each made of SelectPublicDisplayLabel
        /// followed by the floor name.
        /// </summary>
        public void GetPubilcDisplayList()
        {
            PublicDisplay = new ObservableCollection<string>();
            for (int i = 0; i < SelectedFloorList.Count; i++)
            {
                FloorDetails getFloorDetails = Floors[SelectedFloorList[i]];
                PublicDisplay.Add(AppResources.SelectPublicDisplayLabel + getFloorDetails.FloorName.ToString());
            }
            // 130 per row, so three selected floors give a height of 390. With none selected the
            // height is 0 and the label reverts to ChooseFloorsLabel.
            PublicDisplayListViewHeight = SelectedFloorList.Count * 130;

            if (SelectedFloorList.Count == 0)
            {
                SelectedFloor = AppResources.ChooseFloorsLabel;
            }
        }

        private void AllDisplayButtonAction(object sender)
        {
            CommonButtonSelectAndUnselectLayers(sender);
        }

        /// <summary>
        /// The sender must be a Button. A white background counts as unselected and switches to the
        /// "29B0ED" fill and border with white text. Any other background switches back to white
        /// with "BBBBBB" border and text.
        /// </summary>
        private void CommonButtonSelectAndUnselectLayers(object sender)
        {
            Button tappedTypeButton = (Button)sender;
            if (tappedTypeButton.BackgroundColor == Color.White)
            {
                tappedTypeButton.BackgroundColor = Color.FromHex("29B0ED");
                tappedTypeButton.BorderColor = Color.FromHex("29B0ED");
                tappedTypeButton.TextColor = Color.White;
            }
            else
            {
                tappedTypeButton.BackgroundColor = Color.White;
                tappedTypeButton.BorderColor = Color.FromHex("BBBBBB");
                tappedTypeButton.TextColor = Color.FromHex("BBBBBB");
            }
        }

        /// <summary>
        /// Reads four random bytes as an Int32 and returns Math.Abs(random % max + min). For
        /// example, 12345678 with (100, 1000000) gives 345678 + 100 = 345778. CreatePostDoneAction
        /// uses it to build the "Blog-image-&lt;n&gt;.jpg" image name.
        /// </summary>
        public static int GetRandom(int min, int max)
        {
            using (var rnd = new RNGCryptoServiceProvider())
            {
                byte[] bytes = new byte[4];
                rnd.GetBytes(bytes);
                int random = BitConverter.ToInt32(bytes, 0);
                return Math.Abs(random % max + min);
            }
        }
        /// <summary>
        /// Returns null when offline (after the alert) or when the service call throws. IsBusy is
        /// cleared in both the catch and the finally.
        /// </summary>
        public async Task<CreatePostBody> GetPost(int postId)
        {
            CreatePostBody post = null;
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    post = await _servicesListBulletin.GetPostDetails(postId.ToString(), string.Empty);
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
            return post;
        }

        /// <summary>
        /// Submits the form. The _canPost flag blocks reentry until the finally block. The steps
        /// run in order: build the selection strings, normalise the group singletons, compute event
        /// and share values, build the body, fill defaults, then upload after validation.
        /// </summary>
        public async Task CreatePostDoneAction()
        {
            if (!_canPost)
            {
                return;
            }

            // The create button stays visible during the submit only on UWP. It is shown again
            // after the try block finishes.
            IsCreatePostVisible = Device.RuntimePlatform == "UWP";
            IsBusy = true;
            _canPost = false;

            i++;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // The joined names overwrite the private selection fields directly, so the
                    // SelectedFloor and SelectedDisplay properties do not notify bindings.
                    _selectedFloor = GetFloorsSelected();
                    _selectedDisplay = GetDisplaysSelected();

                    int switchValueCheck = IsSelectedPublicSwitch ? 1 : 0;
                    // Replacing null with empty lets the string.Empty comparisons in
                    // CreatePostValidation1 behave as "no group".
                    BulletinAppData.GetInstance.BulletinGroupName = BulletinAppData.GetInstance.BulletinGroupName ?? string.Empty;

                    BulletinAppData.GetInstance.BulletingGroupID = BulletinAppData.GetInstance.BulletingGroupID ?? string.Empty;
                    IsBusy = true;
                    // Must run before the body is built: it produces the event strings and the
                    // share target, and may clear Description and FromLocation.
                    CreatePostValidation1(out string eventFromTimeData, out string eventToTimeData, out string sharedTo);
                    // With the public switch off, FloorId is sent empty, so ValidateInput checks
                    // the group fields instead of floors.
                    if (switchValueCheck == 0)
                    {
                        _selectedFloor = "";
                    }
                    // PostId 0 marks a new post; CreatePostValidation2 replaces it with
                    // _post.PostId on edit or repost. The image name is random and does not depend
                    // on whether bytes are attached.
                    CreatePostBody postdata = new CreatePostBody()
                    {
                        PostedBy = CoreAppData.UserID,
                        PostId = 0,
                        Title = Title,
                        Description = Description,
                        Image = "Blog-image-" + GetRandom(100, 1000000).ToString() + ".jpg",
                        Category = _selectedCategoryId,
                        isDisplay = switchValueCheck,
                        isMobile = 1,
                        FloorId = _selectedFloor,
                        AreaId = _selectedDisplay,
                        GroupId = sharedTo,
                        SharedTo = BulletinAppData.GetInstance.BulletinGroupName,
                        Eventvenue = FromLocation,
                        FromLocation = FromLocation,
                        EventFromTime = eventFromTimeData,
                        EventToTime = eventToTimeData,
                        PostStartDateTime = _postFromDate + " " + _postFromTime,
                        PostEndDateTime = _postToDate + " " + _postToTime,
                        CurrentTime = DateTime.Now.ToString(jalvoVan.Core.DateConstants.DateFormats.FullDateString)
                    };
                    // Fills the defaults after construction so that ValidateInput and the upload
                    // see no null AreaId, venue or location.
                    CreatePostValidation2(postdata);
                    await CreatePostRestAPISetUp(postdata);
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
            finally
            {
                _canPost = true;
                IsBusy = false;
            }
            IsCreatePostVisible = true;
        }

        /// <summary>
        /// When editing or reposting a post that has an image and no new photo was chosen, the
        /// existing image is downloaded into croped so the upload carries it. Validation runs next,
        /// and CreatePostCall posts only if it passed.
        /// </summary>
        public async Task CreatePostRestAPISetUp(CreatePostBody postdata)
        {
            if (_post != null && !string.IsNullOrEmpty(_post.Image) && croped == null)
            {
                var webClient = new WebClient();
                croped = await webClient.DownloadDataTaskAsync(_post.Image);
                webClient.Dispose();
            }
            bool isvalid = ValidateInput(postdata);
            await CreatePostCall(isvalid, postdata);
        }

        /// <summary>
        /// Replaces null strings with empty ones. A missing event time, or the lone space left when
        /// both parts are empty, becomes the current time in FullDateString format. For an edit or
        /// repost it copies _post.PostId and blanks AreaId when the source post's Loacation is
        /// null.
        /// </summary>
        public void CreatePostValidation2(CreatePostBody postdata)
        {
            if (postdata.AreaId == null)
            {
                postdata.AreaId = string.Empty;
            }
            if (postdata.Eventvenue == null)
            {
                postdata.Eventvenue = string.Empty;
            }
            if (postdata.FromLocation == null)
            {
                postdata.FromLocation = string.Empty;
            }
            if (string.IsNullOrEmpty(postdata.EventFromTime) || postdata.EventFromTime.Equals(" "))
            {
                postdata.EventFromTime = DateTime.Now.ToString(jalvoVan.Core.DateConstants.DateFormats.FullDateString);
            }
            if (string.IsNullOrEmpty(postdata.EventToTime) || postdata.EventToTime.Equals(" "))
            {
                postdata.EventToTime = DateTime.Now.ToString(jalvoVan.Core.DateConstants.DateFormats.FullDateString);
            }
            if (_post != null)
            {
                postdata.PostId = _post.PostId;
                if (_post.Loacation == null)
                {
                    postdata.AreaId = string.Empty;
                }
            }
        }

        /// <summary>
        /// Treats a description equal to the placeholder text as empty. Only category 2 sends event
        /// times; other categories send empty times and clear FromLocation.
        /// </summary>
        public void CreatePostValidation1(out string eventFromTimeData, out string eventToTimeData, out string sharedTo)
        {
            if (Description == AppResources.DescriptionOptionalLabel)
            {
                Description = string.Empty;
            }
            if (_selectedCategoryId == 2)
            {
                eventFromTimeData = _eventFromDate + " " + _eventFromTime;
                eventToTimeData = _eventToDate + " " + _eventToTime;
            }
            else
            {
                eventFromTimeData = string.Empty;
                eventToTimeData = string.Empty;
                FromLocation = string.Empty;
            }
            sharedTo = string.Empty;
            // When a group name exists, sharedTo becomes the group user name, or empty if that is
            // null or empty. A non-empty group id then overrides it.
            if (BulletinAppData.GetInstance.BulletinGroupName != string.Empty)
            {
                var emp = new[] { BulletinAppData.GetInstance.BulletinGroupUserName };
                sharedTo = string.Join(",", emp.Where(s => !string.IsNullOrEmpty(s)));
            }
            if (BulletinAppData.GetInstance.BulletingGroupID != string.Empty)
            {
                sharedTo = BulletinAppData.GetInstance.BulletingGroupID;
            }
        }

        /// <summary>
        /// Nothing happens when validation failed, apart from the toast ValidateInput already
        /// showed. After a call, the three group singleton values are cleared whatever the
        /// response. A null response takes the failure path.
        /// </summary>
        private async Task CreatePostCall(bool isValid, CreatePostBody postdata)
        {
            if (isValid)
            {
                CreatePostBody createPOstResponse = await _servicesListBulletin.CreatePOstApiAsync(postdata, croped);
                IsBusy = false;
                BulletinAppData.GetInstance.BulletinGroupName = BulletinAppData.GetInstance.BulletingGroupID = BulletinAppData.GetInstance.BulletinGroupUserName = string.Empty;
                if (createPOstResponse == null)
                {
                    await ToCreatePostCall();
                }
                else
                {
                    await ToCreatePostCallSuccessMessage();
                }
            }
        }

        /// <summary>
        /// Edits and new posts show different toasts but both navigate to the My Posts tabbed page.
        /// </summary>
        private async Task ToCreatePostCallSuccessMessage()
        {
            if (_post != null)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.EditSuccessfulLabel);
                await NavigationService.NavigateAsync(NavigationData.MyPostsTabbedPagePath);
            }
            else
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.PostSuccessfulLabel);
                await NavigationService.NavigateAsync(NavigationData.MyPostsTabbedPagePath);
            }
        }

        /// <summary>
        /// Clears FromCreateOrEditPost. A failed edit or repost goes back; a failed new post stays
        /// on the page so the form can be sent again.
        /// </summary>
        private async Task ToCreatePostCall()
        {
            BulletinAppData.GetInstance.FromCreateOrEditPost = string.Empty;
            if (_post != null)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.CannotEditPostLabel);
                await NavigationService.GoBackAsync();
            }
            else
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.PostCreationFailureLabel);
            }
        }

        /// <summary>
        /// Joins display names with commas, for example "X" and "Y" give "X,Y". A null list gives
        /// an empty string.
        /// </summary>
        public string GetDisplaysSelected()
        {
            if (SelectedDisplays != null)
            {
                var str = SelectedDisplays.Select(pd => pd.Name).ToArray();
                return string.Join(",", str);
            }
            else
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Joins floor names, not ids, with commas. The body's FloorId therefore carries names, and
        /// SetFloors later matches its tokens against both id and name.
        /// </summary>
        public string GetFloorsSelected()
        {
            if (SelectedFloors != null)
            {
                var str = SelectedFloors.Select(f => f.FloorName).ToArray();
                return string.Join(",", str);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure shows its toast and returns false:
        /// title, category 101, then for category 2 the venue and event start. Next comes floors
        /// when the switch is on, or a group when it is off. Then post dates and equal start and
        /// end. Edits are also checked against today.
        /// </summary>
        public bool ValidateInput(CreatePostBody postdata)
        {
            if (string.IsNullOrEmpty(postdata.Title.Trim()))
            {
                return PostTitleCheck();
            }
            if (postdata.Category == 101)
            {
                return PostCategoryCheck();
            }
            if (postdata.Category == 2)
            {
                if (string.IsNullOrEmpty(postdata.Eventvenue))
                {
                    return ValidatePostCategoryTwoEventvenue();
                }
                // Compared against this literal text as well as empty.
                if (string.IsNullOrEmpty(postdata.EventFromTime) || postdata.EventFromTime.Equals("DD/MM/YYYY HH:MM"))
                {
                    return ValidatePostCategoryTwoEventFromTime();
                }
            }
            if (IsSelectedPublicSwitch)
            {
                if (string.IsNullOrEmpty(postdata.FloorId))
                {
                    return ValidatePublicSwitchFloorId();
                }
            }
            else
            {
                if (string.IsNullOrEmpty(postdata.GroupId) && string.IsNullOrEmpty(postdata.SharedTo))
                {
                    PostPlatformCheck();
                    return false;
                }
            }
            // A To time label still equal to the HhMmString placeholder means the To time was
            // never set.
            if (string.IsNullOrEmpty(postdata.PostStartDateTime.Trim()) || string.IsNullOrEmpty(postdata.PostEndDateTime.Trim()) || ToTimePickerLabel == jalvoVan.Core.DateConstants.DateFormats.HhMmString)
            {
                return PostDateCheck();
            }
            // An identical start and end, such as both sides built from the same date and time
            // parts, is refused with IncorrectDateTimeWarning.
            if (_postFromDate + " " + _postFromTime == _postToDate + " " + _postToTime)
            {
                return PostTimeCheck();
            }
            try
            {
                // Only edits are checked against today. New posts pass at this point without a
                // date comparison.
                if (BulletinAppData.GetInstance.IsPostEdit)
                {
                    // AddDays(0) leaves the date unchanged. Both strings are parsed by
                    // Convert.ToDateTime with the current culture, and an end date before today is
                    // refused.
                    string sDate = DateTime.Now.AddDays(0).ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                    DateTime oDate1 = Convert.ToDateTime(_postToDate);
                    DateTime oDate = Convert.ToDateTime(sDate);
                    if (DateTime.Compare(oDate1, oDate) < 0)
                    {
                        PlatformCheck();
                        return false;
                    }
                    // For event posts this also rejects an event To date earlier than today. Other
                    // categories pass.
                    return CheckCategoryId(_selectedCategoryId, oDate);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return true;
        }

        /// <summary>
        /// This and the helpers below each show one toast and return false, so ValidateInput can
        /// return their result directly.
        /// </summary>
        private bool PostTitleCheck()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.TitleEmptyAlertLabel);
            return false;
        }

        private bool PostCategoryCheck()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.EmptyCategoryLabel);
            return false;
        }

        private bool ValidatePostCategoryTwoEventvenue()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.EmptyLocationWarningLabel);
            return false;
        }

        private bool ValidatePostCategoryTwoEventFromTime()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.EventFromToWarningLabel);
            return false;
        }

        private bool PostDateCheck()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.DateTimeSelectWarning);
            return false;
        }

        private bool PostTimeCheck()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.IncorrectDateTimeWarning);
            return false;
        }

        private bool ValidatePublicSwitchFloorId()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.PleaseSelectFloor);
            return false;
        }

        /// <summary>
        /// The parameter shadows the field of the same name. Only category 2 is checked, by
        /// comparing the parsed _eventToDate with the given day.
        /// </summary>
        private bool CheckCategoryId(int _selectedCategoryId, DateTime oDate1)
        {
            if (_selectedCategoryId == 2 && DateTime.Compare(Convert.ToDateTime(_eventToDate), oDate1) < 0)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.ToTimeValidation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns nothing; ValidateInput returns false itself after calling it.
        /// </summary>
        private void PostPlatformCheck()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.PleaseSelectGroup);
        }

        /// <summary>
        /// Chooses the discard text by the page title and shows the discard popup. Confirming
        /// clears the group singletons, navigates back to the page the post was started from, and
        /// removes the subscription.
        /// </summary>
        private void CreatePostCancelAction()
        {
            CancelText = AppResources.DiscardPost;
            if (PageTitle == AppResources.EditPostLabel)
            {
                BodyText = AppResources.DiscardEditPost;
            }
            else
            {
                BodyText = AppResources.DiscardCreatePost;
            }

            // Unsubscribing first keeps repeated cancel taps from piling up handlers. The handler
            // also unsubscribes itself after it runs.
            MessagingCenter.Unsubscribe<DiscardPostPopUp>(this, "DiscardPostFlag");
            MessagingCenter.Subscribe<DiscardPostPopUp>(this, "DiscardPostFlag", async (sender) =>
            {
                BulletinAppData.GetInstance.BulletinGroupName = string.Empty;
                BulletinAppData.GetInstance.BulletinGroupUserName = string.Empty;
                BulletinAppData.GetInstance.FromCreateOrEditPost = string.Empty;
                await ProceedCommandAction();
                MessagingCenter.Unsubscribe<DiscardPostPopUp>(this, "DiscardPostFlag");
            });
            var Popup = new DiscardPostPopUp(BodyText, true);
            // The push is not awaited, so this method returns while the popup is still opening.
            PopupNavigation.Instance.PushAsync(Popup);
        }

        /// <summary>
        /// Picks the destination by comparing CoreAppData.CreatingPostFrom with known labels. My
        /// Posts and Archive both go to the My Posts tabbed page, and anything else goes to the
        /// home page.
        /// </summary>
        private async Task ProceedCommandAction()
        {
            if (CoreAppData.CreatingPostFrom == AppResources.AllPostCheckLabel)
            {
                await NavigationService.NavigateAsync(NavigationData.AllPostsPagePath);
            }
            else if (CoreAppData.CreatingPostFrom == AppResources.MyPostCheckLabel)
            {
                await NavigationService.NavigateAsync(NavigationData.MyPostsTabbedPagePath);
            }
            else if (CoreAppData.CreatingPostFrom == AppResources.ArchiveHeaderLabel)
            {
                await NavigationService.NavigateAsync(NavigationData.MyPostsTabbedPagePath);
            }
            else
            {
                await NavigationService.NavigateAsync(NavigationData.HomePagePath);
            }
        }

        private async Task GroupsAction()
        {
            await NavigationService.NavigateAsync(NavigationData.MyGroupsPage);
        }

        /// <summary>
        /// Sets the page title from whichever post key is present; a repost uses the repost check
        /// label itself as the title. Data is loaded only when one of the three keys is present.
        /// </summary>
        private async Task CheckPostLabel(NavigationParameters parameters)
        {
            if (parameters.ContainsKey(AppResources.EditPostCheckLabel) || parameters.ContainsKey(AppResources.AddPostCheckLabel) || parameters.ContainsKey(AppResources.RePostCheckLabel))
            {
                if (parameters.ContainsKey(AppResources.EditPostCheckLabel))
                {
                    PageTitle = AppResources.EditPostLabel;
                }
                else if (parameters.ContainsKey(AppResources.RePostCheckLabel))
                {
                    PageTitle = AppResources.RePostCheckLabel;
                }
                else
                {
                    PageTitle = AppResources.AddAPostLabel;
                }
                await GetAllData();
            }
        }

        /// <summary>
        /// On the main thread, it shows the post's image from its URL if there is one, or the
        /// upload view otherwise.
        /// </summary>
        private void CheckPostImage(CreatePostBody postDetails)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!string.IsNullOrEmpty(postDetails.Image))
                {
                    PostImage = ImageSource.FromUri(new Uri(string.Format(postDetails.Image)));
                    IsUploadPhotoView = false;
                    IsPostImageEnabled = true;
                }
                else
                {
                    IsUploadPhotoView = true;
                    IsPostImageEnabled = false;
                }
            });
        }

        /// <summary>
        /// Reads the backing field, which SetPublicDisplaySwitch has just set. Only when the switch
        /// is on does it restore floors and displays, and it turns the switch off if the post has
        /// neither. Group details are always copied into the singleton and counted.
        /// </summary>
        private void CheckFloorsAndGroupName(CreatePostBody postDetails)
        {
            if (_isSelectedPublicSwitch)
            {
                string[] floor = SetFloors(postDetails);
                string[] displays = SetPublicDisplays(postDetails);

                if (floor == null && displays == null)
                {
                    IsSelectedPublicSwitch = false;
                }
                else
                {
                    IsSelectedPublicSwitch = true;
                }
            }

            SetGroupDetails(postDetails);
           
            if (BulletinAppData.GetInstance.BulletinGroupName == string.Empty)
            {
                GroupsListDataCount = "0 / 5";
            }
            else
            {
                // Counts comma-separated names; "a,b" gives 2 and the text "2 / 5".
                int splitCount = BulletinAppData.GetInstance.BulletinGroupName.Split(',').Length;
                GroupsListDataCount = splitCount.ToString() + " / 5";
            }
        }

        /// <summary>
        /// Refreshes the group label from BulletinAppData. Null or empty shows the share prompt in
        /// "#BBBBBB" with the label hidden; any other value shows the names in "#252525".
        /// </summary>
        public void SetGroupDetailsOnNavigate()
        {
            if (BulletinAppData.GetInstance.BulletinGroupName == null)
            {
                SelectedGroupColor = "#BBBBBB";
                SelectedGroup = AppResources.ShareWithGroupsLabel;
                IsGroupLabelVisible = false;
            }
            else
            {
                SelectedGroupColor = "#252525";
                if (BulletinAppData.GetInstance.BulletinGroupName != string.Empty)
                {
                    SelectedGroup = BulletinAppData.GetInstance.BulletinGroupName;
                    IsGroupLabelVisible = true;
                }
                else
                {
                    SelectedGroupColor = "#BBBBBB";
                    SelectedGroup = AppResources.ShareWithGroupsLabel;
                    IsGroupLabelVisible = false;
                }
            }
            if (BulletinAppData.GetInstance.BulletinGroupName == string.Empty)
            {
                GroupsListDataCount = "0 / 5";
            }
            else
            {
                int splitCount = BulletinAppData.GetInstance.BulletinGroupName.Split(',').Length;
                GroupsListDataCount = splitCount.ToString() + " / 5";
            }
        }

        /// <summary>
        /// Defaults for a new post on the main thread. Post and event windows both run from now
        /// until the same time tomorrow, all picker flags are false, and every label colour is
        /// "#252525". AllFloor is marked selected first.
        /// </summary>
        public void SetIfAddPost()
        {
            AllFloor.IsSelectedImage = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                CategoryFromDatePickerLabel = FromDatePickerLabel = DateTime.Now.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                ActualCategoryFromTimePickerLabel = ActualFromTimePickerLabel = FromTimePickerLabel = CategoryFromTimePickerLabel = DateTime.Now.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                FromTimePickerLabel = FromTimePickerLabel.TrimStart('0');
                CategoryFromTimePickerLabel = CategoryFromTimePickerLabel.TrimStart('0');
                CategoryToDatePickerLabel = ToDatePickerLabel = DateTime.Now.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                // The To time uses now plus one day, so for example a form opened at 14:30 shows
                // 14:30 on the following day.
                ActualCategoryToTimePickerLabel = ActualtoTimePickerLabel = ToTimePickerLabel = CategoryToTimePickerLabel = DateTime.Now.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                ToTimePickerLabel = ToTimePickerLabel.TrimStart('0');
                CategoryToTimePickerLabel = CategoryToTimePickerLabel.TrimStart('0');
                _eventFromDate = _postFromDate = DateTime.Now.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                _eventFromTime = _postFromTime = DateTime.Now.ToString(jalvoVan.Core.DateConstants.DateFormats.hhmmssString);
                _eventToDate = _postToDate = DateTime.Now.Date.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                _eventToTime = _postToTime = DateTime.Now.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.hhmmssString);
                IsCategoryToDatePicker = IsCategoryToTimePicker = IsCategoryFromTimePicker = IsCategoryFromDatePicker = IsToTimePicker = IsToDatePicker = IsFromTimePicker = IsFromDatePicker = false;
                CategoryToDatePickerLabelColor = CategoryToTimePickerLabelColor = CategoryFromTimePickerLabelColor = CategoryFromDatePickerLabelColor = ToDatePickerLabelColor = ToTimePickerLabelColor = FromTimePickerLabelColor = FromDatePickerLabelColor = "#252525";
            });
        }

        /// <summary>
        /// Only an isDisplay value of 1 turns the switch on; 0 and any other value turn it off.
        /// </summary>
        public void SetPublicDisplaySwitch(CreatePostBody postDetails)
        {
            switch (postDetails.isDisplay)
            {
                case 0:
                    IsSelectedPublicSwitch = false;
                    break;
                case 1:
                    IsSelectedPublicSwitch = true;
                    break;
                default:
                    IsSelectedPublicSwitch = false;
                    break;
            }
        }

        /// <summary>
        /// Copies the post's share target into the singleton. The group id is copied only when
        /// SharedTo is non-empty. The user name is set to SharedTo, or to empty when SharedTo is
        /// missing.
        /// </summary>
        public static void SetGroupDetails(CreatePostBody postDetails)
        {
            if (!string.IsNullOrEmpty(postDetails.SharedTo))
            {
                BulletinAppData.GetInstance.BulletinGroupName = postDetails.SharedTo;
                BulletinAppData.GetInstance.BulletingGroupID = postDetails.GroupId;
            }
            else
            {
                BulletinAppData.GetInstance.BulletinGroupName = string.Empty;
            }
            if (!string.IsNullOrEmpty(postDetails.SharedTo))
            {
                BulletinAppData.GetInstance.BulletinGroupUserName = postDetails.SharedTo;
            }
            else
            {
                BulletinAppData.GetInstance.BulletinGroupUserName = string.Empty;
            }
        }

        /// <summary>
        /// Splits AreaId by commas and marks each loaded display whose name matches a token
        /// exactly. It returns the raw tokens, which may include names that matched nothing, or
        /// null when AreaId is empty.
        /// </summary>
        public string[] SetPublicDisplays(CreatePostBody postDetails)
        {
            string[] displays = null;
            if (!string.IsNullOrEmpty(postDetails.AreaId))
            {
                displays = postDetails.AreaId.Split(',');
            }
            if (SelectedDisplays == null)
            {
                SelectedDisplays = new List<PublicDisplay>();
            }
            else
            {
                SelectedDisplays.Clear();
            }

            if (displays != null)
            {
                foreach (string display in displays)
                {
                    PublicDisplay pd = _displays.FirstOrDefault(x => x.Name.Equals(display));

                    if (pd != null)
                    {
                        pd.IsSelected = true;
                        SelectedDisplays.Add(pd);
                    }
                }
            }

            return displays;
        }

        /// <summary>
        /// Shows the stored FloorId text as the floor label. It selects each loaded floor whose
        /// trimmed id or name equals a token, and returns the tokens or null.
        /// </summary>
        public string[] SetFloors(CreatePostBody postDetails)
        {
            IsFloorVisible = true;
            SelectedFloor = postDetails.FloorId;
            string[] floors = null;
            if (!string.IsNullOrEmpty(postDetails.FloorId))
            {
                floors = postDetails.FloorId.Split(',');
            }
            if (SelectedFloors == null)
            {
                SelectedFloors = new List<FloorDetails>();
            }
            else
            {
                SelectedFloors.Clear();
            }
            if (Floors != null && floors != null)
            {
                foreach (string floor in floors)
                {
                    FloorDetails f = _floor.FirstOrDefault(x => x.FloorId.ToString().Trim().Equals(floor) || x.FloorName.Trim().Equals(floor));
                    if (f != null)
                    {
                        f.IsSelectedImage = true;
                        SelectedFloors.Add(f);
                    }
                }

                // The token count, not the number of matches, decides AllFloor. For example, three
                // tokens over three floors mark all floors even if one token matched nothing.
                if (Floors.Count == floors.Length)
                {
                    AllFloor.IsSelectedImage = true;
                }
                else
                {
                    AllFloor.IsSelectedImage = false;
                }
            }

            return floors;
        }

        /// <summary>
        /// Finds the post's category in Categories and highlights it, then resets the event pickers
        /// to now through the same time tomorrow. Only category 2 then overwrites them with the
        /// post's parsed event times and location. It does nothing if Categories is null or has no
        /// match.
        /// </summary>
        public void SetEventDateTime(CreatePostBody postDetails)
        {
            if (Categories != null)
            {
                BulletinCategories bulletinCategories = Categories.FirstOrDefault(x => x.CategoryId == postDetails.Category);

                if (bulletinCategories != null)
                {
                    SelectedCategory = bulletinCategories.Name;
                    _selectedCategoryId = bulletinCategories.CategoryId;
                    foreach (BulletinCategories category in Categories)
                    {
                        category.SelectedColorr = "#252525";
                        category.SelectedTabColor = "Transparent";
                        // The match is by name, so if two categories share a name, the last one
                        // sets _selectedCategoryId.
                        if (category.Name == SelectedCategory)
                        {
                            SelectedCategory = category.Name;
                            _selectedCategoryId = category.CategoryId;
                            category.SelectedColorr = "White";
                            category.SelectedTabColor = "#0071C5";
                            SelectedCategoryColor = "#252525";
                        }
                    }
                    CategoryFromDatePickerLabel = DateTime.Now.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                    ActualCategoryFromTimePickerLabel = CategoryFromTimePickerLabel = DateTime.Now.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    CategoryFromTimePickerLabel = CategoryFromTimePickerLabel.TrimStart('0');
                    CategoryToDatePickerLabel = DateTime.Now.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                    ActualCategoryToTimePickerLabel = CategoryToTimePickerLabel = DateTime.Now.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    CategoryToTimePickerLabel = CategoryToTimePickerLabel.TrimStart('0');
                    _eventFromDate = DateTime.Now.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                    _eventFromTime = DateTime.Now.ToString(jalvoVan.Core.DateConstants.DateFormats.hhmmssString);
                    _eventToDate = DateTime.Now.Date.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                    _eventToTime = DateTime.Now.AddDays(1).ToString(jalvoVan.Core.DateConstants.DateFormats.hhmmssString);

                    if (_selectedCategoryId == 2)
                    {
                        IsLocationVisible = true;
                        FromLocation = postDetails.FromLocation;
                        // DateTime.Parse uses the current culture, and the parsed value supplies
                        // the label, the yyyymmdd string and the time strings.
                        DateTime eventFromTime = DateTime.Parse(postDetails.EventFromTime);
                        CategoryFromDatePickerLabel = eventFromTime.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                        _eventFromDate = eventFromTime.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                        _eventFromTime = eventFromTime.ToString(jalvoVan.Core.DateConstants.DateFormats.hhmmssString);
                        ActualCategoryFromTimePickerLabel = CategoryFromTimePickerLabel = eventFromTime.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        CategoryFromTimePickerLabel = CategoryFromTimePickerLabel.TrimStart('0');
                        DateTime eventToTime = DateTime.Parse(postDetails.EventToTime);
                        CategoryToDatePickerLabel = eventToTime.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                        ActualCategoryToTimePickerLabel = CategoryToTimePickerLabel = eventToTime.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        CategoryToTimePickerLabel = CategoryToTimePickerLabel.TrimStart('0');
                        _eventToDate = eventToTime.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                        _eventToTime = eventToTime.ToString(jalvoVan.Core.DateConstants.DateFormats.hhmmssString);
                    }
                }
            }
        }

        private void PencilAction(object obj)
        {
            CreateFABsForImagesEdit(obj);
        }

        /// <summary>
        /// Only a StackLayout whose ClassId is "8" toggles the floating buttons. A sender of
        /// another type fails the cast, and the exception is reported.
        /// </summary>
        public void CreateFABsForImagesEdit(object obj)
        {
            try
            {
                if (((StackLayout)obj).ClassId == "8")
                {
                    FloatingVisibility = !FloatingVisibility;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Hardware or navigation back is routed through the same discard confirmation as the
        /// cancel button.
        /// </summary>
        public void GoBack()
        {
            CreatePostCancelAction();
        }

        /// <summary>
        /// An async void override, so failures are caught and reported here. The order matters: the
        /// lists are loaded first, then the picker minimums are set, then the post or defaults fill
        /// the form, and finally the group label is refreshed.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                await CheckPostLabel(parameters);
                // Both minimums start at now, so the To date pickers can open even before a From
                // date is picked.
                EventMinToDate = MinToDate = DateTime.Now;
                if (parameters.ContainsKey(AppResources.EditPostCheckLabel) || parameters.ContainsKey(AppResources.RePostCheckLabel))
                {
                    if(parameters.ContainsKey(AppResources.EditPostCheckLabel))
                    {
                        _post = parameters[AppResources.EditPostCheckLabel] as AllPostData;
                    }

                    // If both keys are present, the repost value replaces the edit value.
                    if (parameters.ContainsKey(AppResources.RePostCheckLabel))
                    {
                        _post = parameters[AppResources.RePostCheckLabel] as AllPostData;
                    }
                    // Fetches fresh details by id rather than using the list item, and relies on
                    // _post having been set by one of the two keys above.
                    CreatePostBody post = await GetPost(_post.PostId);
                    Title = post.Title;
                    Description = post.Description;
                    CheckPostImage(post);
                    // A loaded post already has every value chosen, so all label colours switch to
                    // "#252525".
                    CategoryFromTimePickerLabelColor = CategoryToTimePickerLabelColor = ToTimePickerLabelColor = FromTimePickerLabelColor = CategoryToDatePickerLabelColor = CategoryFromDatePickerLabelColor = ToDatePickerLabelColor = FromDatePickerLabelColor = SelectedGroupColor = SelectedCategoryColor = "#252525";
                    // Runs before the post window is applied. It needs Categories, which
                    // CheckPostLabel loaded above.
                    SetEventDateTime(post);
                    DateTime from = DateTime.Parse(post.PostStartDateTime);
                    FromDatePickerLabel = from.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                    // The visible and Actual labels take the same text, but only the visible one
                    // has leading '0' characters trimmed.
                    FromTimePickerLabel = from.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    ActualFromTimePickerLabel =  from.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    FromTimePickerLabel = FromTimePickerLabel.TrimStart('0');
                    _postFromDate = from.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                    _postFromTime = from.ToString(jalvoVan.Core.DateConstants.DateFormats.hhmmssString);
                    DateTime to = DateTime.Parse(post.PostEndDateTime);
                    ToDatePickerLabel = to.Date.ToString(jalvoVan.Core.DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                    ToTimePickerLabel = to.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    ActualtoTimePickerLabel = to.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    ToTimePickerLabel = ToTimePickerLabel.TrimStart('0');
                    _postToDate = to.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString);
                    _postToTime = to.ToString(jalvoVan.Core.DateConstants.DateFormats.hhmmssString);
                    // Must come before CheckFloorsAndGroupName, which reads the switch's backing
                    // field to decide whether to restore floors and displays.
                    SetPublicDisplaySwitch(post);
                    CheckFloorsAndGroupName(post);

                }
                else if (parameters.ContainsKey(AppResources.AddPostCheckLabel))
                {
                    SetIfAddPost();
                }
                // Runs on every navigation to the page, including ones carrying none of the post
                // keys, so group names set elsewhere in BulletinAppData are shown.
                SetGroupDetailsOnNavigate();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion
    }
}
