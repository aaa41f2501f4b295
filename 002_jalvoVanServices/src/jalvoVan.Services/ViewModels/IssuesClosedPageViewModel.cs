/*
 * Fetches the user's closed issue requests into a bound collection and opens the report form to
 * edit one of them. Nothing in this class calls CallReportIssueCLOSEDList, so the page has to call
 * it. It shows the shimmer while loading and afterwards sets exactly one of the list flag and the
 * empty-state flag. Editing sends the selected issue's id, its image and the whole closed list to
 * the report page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;

namespace jalvoVan.Services.ViewModels
{
    /// <summary>
    /// Closed service requests of the user (MyLoggedIssuesClosedPage).
    /// </summary>
    public class IssuesClosedPageViewModel : ViewModelBase
    {
        private readonly IServicesListService _servicesListService;
        private ObservableCollection<ReportIssueListModel> _closedIssuesList = new ObservableCollection<ReportIssueListModel>();
        private bool _isVisibleClosedEmptyList;
        private bool _isVisibleClosedIssuesList;
        private bool _showShimmer;

        public ObservableCollection<ReportIssueListModel> ClosedIssuesList
        {
            get => _closedIssuesList;
            set => SetProperty(ref _closedIssuesList, value);
        }

        public bool IsVisibleClosedEmptyList
        {
            get => _isVisibleClosedEmptyList;
            set => SetProperty(ref _isVisibleClosedEmptyList, value);
        }

        public bool IsVisibleClosedIssuesList
        {
            get => _isVisibleClosedIssuesList;
            set => SetProperty(ref _isVisibleClosedIssuesList, value);
        }

        public bool ShowShimmer
        {
            get => _showShimmer;
            set => SetProperty(ref _showShimmer, value);
        }

        /// <summary>
        /// Reopens a closed request in the report form, as the open list's edit does.
        /// </summary>
        public DelegateCommand<ReportIssueListModel> OnEditFormCommand { get; }

        public IssuesClosedPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IServicesListService servicesListService) : base(navigationService)
        {
            _servicesListService = servicesListService;
            OnEditFormCommand = new DelegateCommand<ReportIssueListModel>(async x => await OnEditFormAction(x));
        }

        public async Task CallReportIssueCLOSEDList()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
                // Returns before touching the list, so both flags keep their previous values; on a
                // first load both stay false.
                return;
            }
            try
            {
                ShowShimmer = true;
                // false asks for closed issues, and the token goes as an empty string.
                var reportissueList = await _servicesListService.GetReportIssueListModelAsync(AppData.UserID, false, string.Empty);
                // The bound collection is cleared and refilled instead of replaced, so views keep
                // the same instance and the ClosedIssuesList setter never fires.
                ClosedIssuesList.Clear();
                // Only a reply whose message equals the localized success text fills the list. Any
                // other message leaves it empty, which shows the empty state.
                if (reportissueList?.Response?.Message == AppResources.Success && reportissueList.Response.ReportIssuesListData != null)
                {
                    foreach (var issue in reportissueList.Response.ReportIssuesListData)
                        ClosedIssuesList.Add(issue);
                }
                // For example, 0 issues shows the empty view and 3 issues show the list. If the
                // fetch throws, both flags keep their earlier values.
                IsVisibleClosedIssuesList = ClosedIssuesList.Count > 0;
                IsVisibleClosedEmptyList = ClosedIssuesList.Count == 0;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                ShowShimmer = false;
            }
        }

        private async Task OnEditFormAction(ReportIssueListModel issue)
        {
            if (issue == null)
                return;
            // The issue type travels through the shared AppData.ServiceOptionsID, not through the
            // navigation parameters.
            AppData.ServiceOptionsID = issue.IssueType;
            // StringToImageBytes is sent as null, and Imagedata falls back to an empty string when
            // the issue has no image.
            var navigationParams = new NavigationParameters
            {
                { "EditPage", AppResources.EditRequest },
                { "SelectedItemID", issue.IssueId.ToString() },
                { "ClosedIssuesListData", ClosedIssuesList },
                { "StringToImageBytes", null },
                { "Imagedata", issue.IssueImage ?? string.Empty }
            };
            await NavigationService.NavigateAsync(NavigationData.ReportIssuesRegisterPage, navigationParams);
        }
    }
}
