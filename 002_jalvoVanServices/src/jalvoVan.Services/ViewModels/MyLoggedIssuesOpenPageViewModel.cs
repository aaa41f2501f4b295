/*
 * Shows the signed-in user's open reported issues and lets them open, edit or delete one, or start
 * a new report. CallReportIssueOPENList first fills OpenIssuesList with three shimmer placeholder
 * rows. It then replaces them with a copy of the service's list, or switches to the empty view,
 * through the IsListIssueVisible, IsGridViewVisible and IsEmptyOpenIssueVisible flags. Deleting
 * takes two steps that share SelectedButton: OnDeleteIssueAction stores the tapped button and
 * opens a confirmation popup, and ProceedDeleteCommand sends that button's ClassId as the issue id
 * and then reloads the list. OnNavigatedTo re-arms the new-issue guard and records whether a new
 * issue was just created, so the next successful load shows a one-time toast.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using jalvoVan.Services.Services;
using jalvoVan.Services.Models;
using jalvoVan.Services.ViewModels;
using jalvoVan.Core.Resources;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;

namespace jalvoVan.Services.ViewModels
{
    public class MyLoggedIssuesOpenPageViewModel : Core.ViewModels.ViewModelBase
    {
        #region private variable

        private bool _IsFloatingButtonVisible = true;
        /// <summary>
        /// Set from the "IsIssueCreated" navigation parameter and cleared once the success toast
        /// has been shown after a successful list load.
        /// </summary>
        bool issueLogged;
        private readonly IServicesListService _servicesListService;
        private string _username;
        private bool _isemptyopenissuevisible;
        private bool _islistopenissuevisible;
        private bool _isToastVisible;
        private string _toastDisplayMsg;
        ReportIssueListModel reportIssueListModel;
        /// <summary>
        /// The button tapped for deletion, held while the confirmation popup is open; its ClassId
        /// carries the issue id as text.
        /// </summary>
        Button SelectedButton;
        /// <summary>
        /// Forwarded unchanged to the edit page under the "StringToImageBytes" key.
        /// </summary>
        public byte[] imageAsBytes { get; set; }
        private bool _IsYellowIconVisible;
        private bool _IsGridViewVisible;
        bool _isDeleteRequestPopUpVisible;
        /// <summary>
        /// The constructor seeds this with the single entry "1".
        /// </summary>
        private ObservableCollection<string> _statusListData = new ObservableCollection<string>();
        /// <summary>
        /// Guards NewIssueAction against a second navigation from repeated taps; it is cleared on
        /// the first tap and set true again by the constructor and OnNavigatedTo.
        /// </summary>
        bool _isOpenIssue;
        private ObservableCollection<ReportIssueListModel> _openIssuesList;
        /// <summary>
        /// Drives CanExecute of OnEditFormCommand; being a bool it starts false, and
        /// OnEditFormAction sets it false again each time it runs.
        /// </summary>
        bool _canNavigate;

        #endregion

        #region puplic property

        public bool IsDeleteRequestPopUpVisible
        {
            get { return _isDeleteRequestPopUpVisible; }
            set { SetProperty(ref _isDeleteRequestPopUpVisible, value); }
        }

        /// <summary>
        /// Set false in the constructor for guest users, so guests cannot start a new issue from
        /// the floating button.
        /// </summary>
        public bool IsFloatingButtonVisible
        {
            get { return _IsFloatingButtonVisible; }
            set
            {
                _IsFloatingButtonVisible = value;
                RaisePropertyChanged(nameof(IsFloatingButtonVisible));
            }
        }

        public ObservableCollection<ReportIssueListModel> OpenIssuesList
        {
            get { return _openIssuesList; }
            set
            {
                _openIssuesList = value;
                RaisePropertyChanged(nameof(OpenIssuesList));
            }
        }

        public ReportIssueListModel ReportIssueListModel
        {
            get { return reportIssueListModel; }
            set { SetProperty(ref reportIssueListModel, value); }
        }

        public ObservableCollection<string> StatusListData
        {
            get { return _statusListData; }
            set { SetProperty(ref _statusListData, value); }
        }
        public string UserName
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }
        public bool IsEmptyOpenIssueVisible
        {
            get { return _isemptyopenissuevisible; }
            set { SetProperty(ref _isemptyopenissuevisible, value); }
        }
        public bool IsListIssueVisible
        {
            get { return _islistopenissuevisible; }
            set { SetProperty(ref _islistopenissuevisible, value); }
        }

        public bool IsToastVisible
        {
            get { return _isToastVisible; }
            set { SetProperty(ref _isToastVisible, value); }
        }

        public string ToastDisplayMsg
        {
            get { return _toastDisplayMsg; }
            set { SetProperty(ref _toastDisplayMsg, value); }
        }

        public bool IsYellowIconVisible
        {
            get { return _IsYellowIconVisible; }
            set
            {
                _IsYellowIconVisible = value;
                RaisePropertyChanged(nameof(IsYellowIconVisible));
            }
        }

        public bool IsGridViewVisible
        {
            get { return _IsGridViewVisible; }
            set
            {
                _IsGridViewVisible = value;
                RaisePropertyChanged(nameof(IsGridViewVisible));
            }
        }

        public bool CanNavigate
        {
            get { return _canNavigate; }
            set
            {
                _canNavigate = value;
                RaisePropertyChanged(nameof(CanNavigate));
            }
        }
        #endregion

        #region puplic ICommand

        public ICommand NewIssueCommand { get; set; }
        public ICommand OnEditFormCommand { get; set; }
        public ICommand OnDeleteIssueCommand { get; set; }
        public ICommand CancelDeleteCommand { get; set; }
        public ICommand ProceedDeleteCommand { get; set; }

        #endregion

        //Contructor-----------------------------------------------------

        public MyLoggedIssuesOpenPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IServicesListService servicesListService) : base(navigationService)
        {
            _servicesListService = servicesListService;
            ReportIssueListModel = new ReportIssueListModel();
            OpenIssuesList = new ObservableCollection<ReportIssueListModel>();
            _isOpenIssue = true;

            NewIssueCommand = new Command(async () => await NewIssueAction());

            // ObservesCanExecute re-queries CanExecute whenever CanNavigate raises
            // PropertyChanged, so edit taps are refused while CanNavigate is false.
            OnEditFormCommand = new DelegateCommand<object>(async (x) => await OnEditFormAction(x)).ObservesCanExecute(() => CanNavigate);
            OnDeleteIssueCommand = new Command<object>((x) => OnDeleteIssueAction(x));

            ProceedDeleteCommand = new Command(async () => await ProceedDeleteCommandActionAsync());
            CancelDeleteCommand = new Command(() => CancelDeleteCommandAction());

            // The greeting is the resource label joined directly to the stored user name, with no
            // separator added here.
            UserName = AppResources.HeyLabel + AppData.UserName;

            StatusListData.Add("1");

            IsYellowIconVisible = true;
            if (CoreAppData.IsGuest == true)
                IsFloatingButtonVisible = false;
        }

        private void CancelDeleteCommandAction()
        {
            IsDeleteRequestPopUpVisible = false;
        }

        private async Task ProceedDeleteCommandActionAsync()
        {
            // Uses the button saved by OnDeleteIssueAction, so this only works after that method
            // has run for the current popup.
            await CallDeleteIssueAPI(SelectedButton.ClassId);
        }

        public void OnDeleteIssueAction(object x)
        {
            // The command parameter must be a Button; any other object throws InvalidCastException
            // here, before the popup opens.
            SelectedButton = (Button)x;
            IsDeleteRequestPopUpVisible = true;
        }

        private async Task CallDeleteIssueAPI(string classId)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                }
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    DeleteReportIssueModel deleteIssue = new DeleteReportIssueModel();
                    // ClassId is parsed as an integer, for example "42" becomes IssueId 42;
                    // non-numeric text throws FormatException, which the catch below sends to
                    // analytics.
                    deleteIssue.IssueId = Convert.ToInt32(classId);
                    var deletedResponse = await _servicesListService.PostDeleteReportIssueAsync(deleteIssue, string.Empty);
                    // Only an exact match with the Success resource string counts as deleted; any
                    // other reply just falls through to the busy and popup reset below.
                    if (deletedResponse.Response.Message != null && deletedResponse.Response.Message == AppResources.Success)
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.IssueDeleted);
                        // Clears the old rows before the reload, which first shows placeholders
                        // and then the fresh server list.
                        OpenIssuesList?.Clear();
                        IsToastVisible = false;
                        await CallReportIssueOPENList();
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception exception)
            {
                AnalyticsSingleton.GetInstance.Analyze(exception);
            }
            // Sits outside the try, so it runs after success, failure, no connectivity or an
            // exception, and the spinner and popup are always reset.
            IsBusy = false;
            IsDeleteRequestPopUpVisible = false;
        }

        private async Task OnEditFormAction(object obj)
        {
            CanNavigate = false;
            Button tappedButton = (Button)obj;
            // Placeholder rows carry IssueId 0, and a ClassId of "0" is ignored, so taps on a row
            // that is still loading do nothing.
            if (tappedButton.ClassId == "0")
                return;
            else
            {
                foreach (var item in OpenIssuesList)
                {
                    // Ids are compared as strings; the first match navigates and returns, and if
                    // no row matches the method ends without navigating.
                    if (item.IssueId.ToString() == tappedButton.ClassId)
                    {
                        NavigationParameters navigationParams = new NavigationParameters();
                        navigationParams.Add("EditPage", AppResources.EditRequest);
                        navigationParams.Add("SelectedItemID", tappedButton.ClassId);
                        // The whole current list is passed along with the selected id so the edit
                        // page receives the same rows shown here.
                        navigationParams.Add("OpenIssuesListData", OpenIssuesList);
                        navigationParams.Add("StringToImageBytes", imageAsBytes);
                        navigationParams.Add("Imagedata", item.IssueImage);
                        navigationParams.Add("IssueEditKey", true);

                        // Stores the issue's type globally before navigating.
                        AppData.ServiceOptionsID = item.IssueType;

                        // UWP navigates with the path form of the register page and other
                        // platforms with the page name; both receive the same parameters.
                        if (Device.RuntimePlatform == "UWP")
                        {
                            await NavigationService.NavigateAsync(NavigationData.ReportIssuesRegisterPagePath, navigationParams);
                        }
                        else
                        {
                            await NavigationService.NavigateAsync(NavigationData.ReportIssuesRegisterPage, navigationParams);
                        }
                        return;
                    }
                }
            }
        }

        private async Task NewIssueAction()
        {
            if (_isOpenIssue)
            {
                _isOpenIssue = false;
                if (Device.RuntimePlatform == "UWP")
                {
                    await NavigationService.NavigateAsync(NavigationData.ReportIssuesRegisterPagePath);
                }
                else
                {
                    await NavigationService.NavigateAsync(NavigationData.ReportIssuesRegisterPage);
                }
            }
        }


        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Re-arms the new-issue guard each time this page is navigated to, including returns
            // from the register page.
            _isOpenIssue = true;
            if (parameters.ContainsKey("IsIssueCreated"))
                issueLogged = (bool)parameters["IsIssueCreated"];
        }

        #region API
        public async Task CallReportIssueOPENList()
        {
            try
            {
                // Placeholders go in before the connectivity check, so when offline or on an
                // exception the three shimmer rows stay on screen.
                LoadPlaceHolderData();
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // The list is fetched for the stored AppData.UserID.
                    var reportissueList = await _servicesListService.GetReportIssueListModelAsync(AppData.UserID, true, string.Empty);

                    if (reportissueList.Response.Message != null && reportissueList.Response.Message == AppResources.Success)
                    {
                        // The yellow icon is hidden only after a successful load; failures leave
                        // it as it was.
                        IsYellowIconVisible = false;
                        var data = new ObservableCollection<ReportIssueListModel>(reportissueList.Response.ReportIssuesListData);
                        GetRecentIssueDataFromResponse(data);
                        IsListIssueVisible = true;
                        IsGridViewVisible = false;
                        IsEmptyOpenIssueVisible = false;
                        // Shows the creation toast on only one successful load after the flag was
                        // set, then clears the flag.
                        if (issueLogged == true)
                        {
                            CoreAppData.GetInstance.InvokeToast(AppResources.ServiceRequestCreatedSuccessfully);
                            issueLogged = false;
                        }
                    }
                    else
                    {
                        // Any non-success reply switches to the empty view and hides the list,
                        // even though the placeholder rows are still in OpenIssuesList.
                        IsEmptyOpenIssueVisible = true;
                        IsListIssueVisible = false;
                        IsGridViewVisible = true;
                        IsToastVisible = false;
                    }
                }
                else
                {
                    //Connectivity Alert
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception exception)
            {
                AnalyticsSingleton.GetInstance.Analyze(exception);
            }
        }
        #endregion

        public void GetRecentIssueDataFromResponse(ObservableCollection<ReportIssueListModel> data)
        {
            // Clears the list and adds a fresh copy of each item, reformatting CreatedDate with
            // the ddMMyyyyHyphen resource pattern. ShowShimmer is not copied, so the new rows take
            // the model's default for it.
            OpenIssuesList.Clear();
            foreach (ReportIssueListModel list in data)
            {
                OpenIssuesList.Add(new ReportIssueListModel
                {
                    IssueDescription = list.IssueDescription,
                    IssueId = list.IssueId,
                    IssueImage = list.IssueImage,
                    IssueStatus = list.IssueStatus,
                    IssueTitle = list.IssueTitle,
                    ServiceLocation = list.ServiceLocation,
                    TaskName = list.TaskName,
                    StatusShow = list.StatusShow,
                    VendorServiceId = list.VendorServiceId,
                    CreatedDate = CoreAppData.GetInstance.ConvertStringToDateFormat(list.CreatedDate, AppResources.ddMMyyyyHyphen),
                    IssueStatusDesc = list.IssueStatusDesc,
                    ReportedBy = list.ReportedBy,
                    ReportedThrough = list.ReportedThrough,
                    RequestId = list.RequestId
                });
            }
        }

        public void GoBack()
        {
            // Back first closes an open delete popup; only when the popup is closed does it
            // navigate to the home page path, without awaiting that navigation.
            if (IsDeleteRequestPopUpVisible == true)
            {
                IsDeleteRequestPopUpVisible = false;
            }
            else
            {
                NavigationService.NavigateAsync(NavigationData.HomePagePath);
            }
        }

        private void LoadPlaceHolderData()
        {
            // Builds three dummy rows with IssueId 0 and ShowShimmer true, in a new collection
            // assigned through the property so bindings refresh.
            string placeholderString = "xxxxxxxxxxxx";
            OpenIssuesList = new ObservableCollection<ReportIssueListModel>();
            for (int i = 0; i < 3; i++)
            {
                var listItem = new ReportIssueListModel()
                {
                    IssueDescription = placeholderString,
                    IssueTitle = placeholderString,
                    IssueImage = "image_placeholder.png",
                    IssueId = 0,
                    ShowShimmer = true
                };
                OpenIssuesList.Add(listItem);
            }

            IsListIssueVisible = true;
            IsGridViewVisible = false;
            IsEmptyOpenIssueVisible = false;
        }
    }
}
