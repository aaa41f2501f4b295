/*
 * Shows today's vouchers for the signed-in user. On navigating to the page, it fills the list with
 * five shimmer placeholders, then fetches today's vouchers on the main thread and replaces the
 * list. NoVouchersAvailable and VouchersAvailable are switched to show either the list or the
 * empty state. The response also sets CanCreateVoucher, which is passed as CanCreateMealVoucher
 * when the floating button opens the guest voucher form; guests never see that button. Taps on the
 * form button and on placeholder rows are ignored while shimmer data is showing.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using Xamarin.Forms;
using jalvoVan.FoodAndEntertainment.Models.VoucherModels;
using jalvoVan.FoodAndEntertainment.Services;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Interfaces;
using Rg.Plugins.Popup.Services;
using jalvoVan.FoodAndEntertainment.Views.VoucherTabs;

namespace jalvoVan.FoodAndEntertainment.ViewModels.VoucherTabs
{
    public class TodayVouchersViewModel : ViewModelBase
    {
        /// <summary>
        /// Used by GetMealVouchers to load the list.
        /// </summary>
        private readonly IFoodAndDiningServices _servicesListFoodandDining;

        #region variables
        bool _isFloatingButtonVisible = true;
        /// <summary>
        /// True while a fetch is running; GoToVoucherForm returns early while it is set.
        /// </summary>
        bool ShowShimmer = false;
        
        //Download
        private readonly IDownloader _downloader;

        //ObjectModel
        ObservableCollection<VouchersModel> _todaysVouchers = new ObservableCollection<VouchersModel>();

        bool _NoVouchersAvailable, _VouchersAvailable;
        string _UserName;
        bool _IsVoucherListRefreshed;
        /// <summary>
        /// False until the first fetch response arrives, so before that the form opens with a
        /// window starting tomorrow.
        /// </summary>
        bool CanCreateVoucher;

        
        /// <summary>
        /// True means a tap may navigate; it is cleared during NavigateAsync so a second tap cannot
        /// push the form twice.
        /// </summary>
        bool _IsButtonTaped;
        #endregion

        #region properties
        public bool IsFloatingButtonVisible
        {
            get
            {
                return _isFloatingButtonVisible;
            }
            set
            {
                _isFloatingButtonVisible = value;
                RaisePropertyChanged(nameof(IsFloatingButtonVisible));
            }
        }

        public ObservableCollection<VouchersModel> TodaysVouchers
        {
            get { return _todaysVouchers; }
            set
            {
                _todaysVouchers = value;
                RaisePropertyChanged(nameof(TodaysVouchers));
            }
        }

        public bool NoVouchersAvailable
        {
            get { return _NoVouchersAvailable; }
            set
            {
                _NoVouchersAvailable = value;
                RaisePropertyChanged(nameof(NoVouchersAvailable));
            }
        }

        public bool VouchersAvailable
        {
            get { return _VouchersAvailable; }
            set
            {
                _VouchersAvailable = value;
                RaisePropertyChanged(nameof(VouchersAvailable));
            }
        }

        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        public bool IsVoucherListRefreshed
        {
            get { return _IsVoucherListRefreshed; }
            set
            {
                _IsVoucherListRefreshed = value;
                RaisePropertyChanged(nameof(IsVoucherListRefreshed));
            }
        }
        #endregion

        #region commands
        public ICommand GoToVoucherFormCommand { get; private set; }

        public ICommand RefreshVouchersListCommand { get; private set; }

        public ICommand OpenBarCodeCommand { get; private set; }
        #endregion

        #region Constructor
        public TodayVouchersViewModel(INavigationService navigationService
                                    , IPageDialogService dialogService
                                    , IFoodAndDiningServices servicesListFoodandDining
                                    )
            : base(navigationService)
        {
            try
            {
                //Service Initialize
                _servicesListFoodandDining = servicesListFoodandDining;

                //Download
                _downloader = DependencyService.Get<IDownloader>();

                // The greeting is the resource text followed directly by the stored user name.
                UserName = AppResources.HiText + CoreAppData.UserName;
                IsVoucherListRefreshed = false;

                _IsButtonTaped = true;

                GoToVoucherFormCommand = new Command(async () => await GoToVoucherForm());
                RefreshVouchersListCommand = new Command(RefreshVouchersListAction);
                OpenBarCodeCommand = new Command<VouchersModel>(async (x) => await OpenBarCodeAction(x));

                // Guests cannot open the voucher form.
                if (CoreAppData.IsGuest)
                {
                    IsFloatingButtonVisible = false;
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ignored while a fetch is running or a navigation is in progress; otherwise it opens the
        /// form with the latest CanCreateVoucher value.
        /// </summary>
        private async Task GoToVoucherForm() {
            try {
                if (ShowShimmer)
                {
                    return;
                }
                if (_IsButtonTaped)
                {
                    _IsButtonTaped = false;
                    NavigationParameters navObj = new NavigationParameters()
                {
                    { "CanCreateMealVoucher",CanCreateVoucher}
                };
                    await NavigationService.NavigateAsync(NavigationData.GuestVoucherForm, navObj);
                    _IsButtonTaped = true;
                }
            }
            catch(Exception ex) {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Loads placeholders at once, then runs the fetch on the main thread, with during sent as
        /// the CouponType. With no connection or on an exception, the empty state is shown and the
        /// placeholder rows stay in the collection. Every path ends by clearing ShowShimmer and
        /// IsVoucherListRefreshed.
        /// </summary>
        private void GetMealVouchers(string during)
        {
            LoadPlaceHolderData();
            Device.BeginInvokeOnMainThread(async () => {
                ShowShimmer = true;
                GetVouchersPostModel postModel = new GetVouchersPostModel
                {
                    CouponType = during
                };

                try
                {
                    if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                    {
                        var response = await _servicesListFoodandDining.GetGuestVouchers(postModel);
                        // Taken from each successful response, even when no vouchers came back.
                        CanCreateVoucher = response.IsVoucherValid;
                        // When the list is empty, the placeholders stay in the collection and only
                        // the flags switch to the empty state.
                        if (response.Vouchers.Count > 0)
                        {
                            FetchVouchersFromResult(response.Vouchers);
                            NoVouchersAvailable = false;
                            VouchersAvailable = true;
                        }
                        else
                        {
                            NoVouchersAvailable = true;
                            VouchersAvailable = false;
                        }
                    }
                    else
                    {
                        NoVouchersAvailable = true;
                        VouchersAvailable = false;
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    }

                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    VouchersAvailable = false;
                    NoVouchersAvailable = true;
                    CoreAppData.GetInstance.InvokeToast(AppResources.CouldntFetchVouchersToday);
                }
                finally
                {
                    ShowShimmer = false;
                    IsVoucherListRefreshed = false;
                }
            });
        }

        /// <summary>
        /// Tags each voucher with the "today" type and assigns a new collection, so the view gets
        /// one property change instead of one per item; e.g. three vouchers give a three-item list.
        /// </summary>
        void FetchVouchersFromResult(List<VouchersModel> vouchers)
        {
            try
            {
                // Clears the current placeholder collection before the new one replaces it.
                TodaysVouchers.Clear();
                ObservableCollection<VouchersModel> temp = new ObservableCollection<VouchersModel>();
                foreach (var voucher in vouchers)
                {
                    voucher.Type = AppResources.TodayLowerCase;
                    temp.Add(voucher);
                }
                TodaysVouchers = new ObservableCollection<VouchersModel>(temp);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Reloads the same "today" coupon type used on navigation.
        /// </summary>
        void RefreshVouchersListAction()
        {
            GetMealVouchers(AppResources.TodayLowerCase);
        }

        /// <summary>
        /// Placeholder rows have ShowShimmer set, so tapping one does nothing; a real voucher opens
        /// a popup with its barcode and guest name.
        /// </summary>
        async Task OpenBarCodeAction(VouchersModel barCode) {
            if (barCode.ShowShimmer)
            {
                return;
            }

            BarCodeFullView barCodeFullView = new BarCodeFullView(barCode.GuestBarCode,barCode.GuestName);
            await PopupNavigation.Instance.PushAsync(barCodeFullView);
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Shows a success or failure alert for the downloaded barcode. Detaches itself from the
        /// downloader, then clears busy and sets FoodAndDiningAppData.IsDownloadEnabled back to
        /// true.
        /// </summary>
        private void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            try
            {
                IsBusy = true;
                if (e.FileSaved)
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.DownloadSuccessful, AppResources.BarcodeDownloaded);
                }
                else
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.DownloadNotSuccessful, AppResources.BarcodeDownloadFailed);
                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                _downloader.OnFileDownloaded -= OnFileDownloaded;

                IsBusy = false;
                FoodAndDiningAppData.IsDownloadEnabled = true;
            }
        }
        #endregion
        /// <summary>
        /// Fetches again on every navigation to this page, so a voucher just created appears when
        /// the user lands here.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            GetMealVouchers(AppResources.TodayLowerCase);
        }

        /// <summary>
        /// Fills the list with five filler rows marked ShowShimmer and switches the flags to show
        /// the list, so the shimmer rows are visible while the fetch runs.
        /// </summary>
        public void LoadPlaceHolderData()
        {
            string name = "xxxxxxxxxxxx";
            TodaysVouchers = new ObservableCollection<VouchersModel>();

            for (int i = 0; i < 5; i++)
            {

                VouchersModel vouchersModel = new VouchersModel
                {
                    GuestName = name,
                    GuestEmailID = name,
                    ShowShimmer = true,
                    Type = AppResources.TodayLowerCase,
                    GuestType = name,
                    EmailID = name,
                    GuestBarCode = name
                };
                TodaysVouchers.Add(vouchersModel);
            }
            NoVouchersAvailable = false;
            VouchersAvailable = true;

        }
    }
}
