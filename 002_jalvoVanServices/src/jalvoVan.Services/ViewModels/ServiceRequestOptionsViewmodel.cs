/*
 * Lists the service options a user can pick from to start a new service request. The constructor
 * shows eight shimmer placeholders, then loads the real options on a background task without
 * waiting. A tap on a real option records its Id in AppData.ServiceOptionsID and navigates to the
 * issue-registration page. A flag blocks repeated navigation until the page is navigated to again.
 */
using jalvoVan.Core.ViewModels;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using jalvoVan.Services.Services;
using jalvoVan.Services.Models;
using jalvoVan.Core.CustomException;
using jalvoVan.Core;

namespace jalvoVan.Services.ViewModels
{
    public class ServiceRequestOptionsViewmodel : ViewModelBase
    {
        private readonly IServicesListService _servicesListService;
        private ObservableCollection<ReportIssueServiceOptionsDetailsModel> _serviceOptionsArray = new ObservableCollection<ReportIssueServiceOptionsDetailsModel>();
        private bool _isNavigated;
        public ObservableCollection<ReportIssueServiceOptionsDetailsModel> ServiceOptionsArray
        {
            get => _serviceOptionsArray;
            // Always raises the change notification, even when the same collection is assigned
            // again.
            set
            {
                _serviceOptionsArray = value;
                RaisePropertyChanged(nameof(ServiceOptionsArray));
            }
        }

        public ICommand ServiceRequestSelectCommand { get; private set; }

        public ServiceRequestOptionsViewmodel(INavigationService navigationService,
            IPageDialogService dialogService, IServicesListService servicesListService)
            : base(navigationService)
        {
            _servicesListService = servicesListService;
            // Wraps the async handler so the command can be bound from the view; its exceptions
            // are not caught here.
            ServiceRequestSelectCommand = new Command<ReportIssueServiceOptionsDetailsModel>(async x => await ServiceRequestSelectAction(x));
            LoadPlaceHolderData();
            // Runs the fetch on a thread-pool thread. The property setter raises its notification
            // from that thread.
            Task.Run(async () => await GetServiceOptionsDetails());
        }

        public async Task GetServiceOptionsDetails()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var response = await _servicesListService.GetServiceOptionsListAsync("", "");
                    // Only a 200 response code replaces the list; any other code leaves the
                    // placeholders showing.
                    if (response.ResponseServiceOptionsTasks.Code == 200)
                    {
                        ServiceOptionsArray = new ObservableCollection<ReportIssueServiceOptionsDetailsModel>(response.ResponseServiceOptionsTasks.ServiceOptionsList);
                    }
                }
                else
                    CoreAppData.GetInstance.NoConnectivityAlert();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async Task ServiceRequestSelectAction(ReportIssueServiceOptionsDetailsModel data)
        {
            // Placeholder rows cannot be selected. The flag stops a second tap from navigating
            // again before this navigation completes.
            if (!_isNavigated && !data.ShowShimmer)
            {
                _isNavigated = true;
                AppData.ServiceOptionsID = data.Id;
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("NewServiceRequest", "jalvoVan:///HamburgerMenuPage/NavigationPage/MyLoggedIssuesTabbedPage?selectedTab=ServiceRequestOptionsPage");
                // On UWP the register page is reached through a different path and is given a URI
                // under "NewServiceRequest"; other platforms navigate with no parameters.
                if (Device.RuntimePlatform == "UWP")
                    await NavigationService.NavigateAsync(NavigationData.ReportIssuesRegisterPagePath1, parameters);
                else
                    await NavigationService.NavigateAsync(NavigationData.ReportIssuesRegisterPage);
            }
        }

        /// <summary>
        /// Builds eight shimmer rows with filler text and a placeholder image, which stay until a
        /// 200 response replaces them.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            ServiceOptionsArray = new ObservableCollection<ReportIssueServiceOptionsDetailsModel>();
            const string ctValue = "xxxxxxxxxx";
            for (int itr = 0; itr < 8; ++itr)
            {
                var item = new ReportIssueServiceOptionsDetailsModel
                {
                    IssueType = ctValue,
                    Images = "image_placeholder.png",
                    ShowShimmer = true
                };
                ServiceOptionsArray.Add(item);
            }
        }

        /// <summary>
        /// Clears the navigation guard each time this page is navigated to, so options can be
        /// selected again after returning.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            _isNavigated = false;
        }
    }
}
