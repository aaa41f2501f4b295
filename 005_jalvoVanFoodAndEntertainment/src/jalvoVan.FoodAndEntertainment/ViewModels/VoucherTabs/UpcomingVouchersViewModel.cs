/*
 * Loads the signed-in user's upcoming guest vouchers from the food-and-dining service and exposes
 * them, with empty-state flags and a singular/plural barcode notice, for binding. The constructor
 * and the refresh command both call GetMealVouchers, which first fills the list with five shimmer
 * placeholder rows and then replaces them with the fetched vouchers. Deleting takes two steps: the
 * delete command remembers the tapped voucher in ProxyVoucher and opens a popup, and a later
 * navigation carrying a "DeleteVoucher" parameter runs the delete for that remembered voucher and
 * reloads the list. The create button opens the guest voucher form and passes the permission flag
 * from the last successful fetch.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.ViewModels;
using jalvoVan.FoodAndEntertainment.Models.VoucherModels;
using jalvoVan.FoodAndEntertainment.Services;
using jalvoVan.FoodAndEntertainment.Views.VoucherTabs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.ViewModels.VoucherTabs
{
    public class UpcomingVouchersViewModel : ViewModelBase
    {
        #region Properties
        private readonly IFoodAndDiningServices _servicesListFoodandDining;
        /// <summary>
        /// True while a fetch is running; GoToVoucherForm does nothing while it is set, so the form
        /// is not opened before CanCreateVoucher has been refreshed.
        /// </summary>
        private bool ShowShimmer;
        private bool _NoVouchersAvailable;
        private bool _VouchersAvailable;
        /// <summary>
        /// Starts visible; the constructor hides it for guest users.
        /// </summary>
        private bool _isFloatingButtonVisible=true;
        private ObservableCollection<VouchersModel> _upcomingVouchers=new ObservableCollection<VouchersModel>();
        private string _UserName;
        private  bool _IsVoucherListRefreshed;
        /// <summary>
        /// Voucher picked for deletion: DeleteVoucherPopUp sets it, DeleteVoucherAction reads it,
        /// and that method's finally block clears it.
        /// </summary>
        private VouchersModel ProxyVoucher;
        /// <summary>
        /// Copied from IsVoucherValid on every successful fetch, including one that returns no
        /// vouchers; it stays false until the first fetch succeeds.
        /// </summary>
        private bool CanCreateVoucher;
        private string _AlertInformation;
        /// <summary>
        /// True when the form may be opened; it is cleared while NavigateAsync runs, so repeated
        /// taps do not push several form pages.
        /// </summary>
        private bool _IsButtonTaped;

        public ObservableCollection<VouchersModel> UpcomingVouchers
        {
            get { return _upcomingVouchers; }
            set
            {
                _upcomingVouchers = value;
                RaisePropertyChanged(nameof(UpcomingVouchers));
            }
        }

        public bool IsFloatingButtonVisible
        {
            get { return _isFloatingButtonVisible; }
            set
            {
                _isFloatingButtonVisible = value;
                RaisePropertyChanged(nameof(IsFloatingButtonVisible));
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
        public bool NoVouchersAvailable
        {
            get { return _NoVouchersAvailable; }
            set
            {
                _NoVouchersAvailable = value;
                RaisePropertyChanged(nameof(NoVouchersAvailable));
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

        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        public string AlertInformation
        {
            get { return _AlertInformation; }
            set
            {
                _AlertInformation = value;
                RaisePropertyChanged(nameof(AlertInformation));
            }
        }

        public ICommand GoToVoucherFormCommand { get; private set; }
        public ICommand RefreshVouchersListCommand { get; private set; }
        public ICommand DeleteVoucherCommand { get; private set; }

      #endregion
      
        public UpcomingVouchersViewModel(INavigationService navigationService,IPageDialogService dialogService,IFoodAndDiningServices servicesListFoodandDining) : base(navigationService)
        {
            _servicesListFoodandDining = servicesListFoodandDining;
            UserName = Core.Resources.AppResources.HiText + CoreAppData.UserName;
            IsVoucherListRefreshed = false;
            _IsButtonTaped = true;
            // Singular notice by default, until a fetch counts the vouchers.
            AlertInformation = Core.Resources.AppResources.BarcodeAvailabilitySingular;
            #region CommandExcution

            GoToVoucherFormCommand = new Command(async () => await GoToVoucherForm());
            RefreshVouchersListCommand = new Command(RefreshVouchersListAction);
            DeleteVoucherCommand = new Command<VouchersModel>(async(VouchersModel x)=> await DeleteVoucherPopUp(x));
            #endregion

            // Returns at once after queuing the request on the main thread, so construction does
            // not wait for the network.
            GetMealVouchers(Core.Resources.AppResources.UpcomingLowerCase);

            if (CoreAppData.IsGuest)
            {
                IsFloatingButtonVisible = false;
            }
        }



        #region Task
        private async Task GoToVoucherForm()
        {
            if (ShowShimmer)
            {
                return;
            }
            if (_IsButtonTaped)
            {
                _IsButtonTaped = false;
                NavigationParameters parameter = new NavigationParameters();
                // The form receives the flag under the key "CanCreateMealVoucher".
                parameter.Add("CanCreateMealVoucher", CanCreateVoucher);
                await NavigationService.NavigateAsync(NavigationData.GuestVoucherForm, parameter);
                _IsButtonTaped = true;
            }
        }
        private void GetMealVouchers(string during)
        {
            // Placeholders are added synchronously, so shimmer rows show before the queued request
            // starts.
            LoadPlaceHolderData();
            // The lambda is async and handles its own exceptions, because nothing awaits the work
            // queued by BeginInvokeOnMainThread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                ShowShimmer = true;
                var getVouchersParameters = new GetVouchersPostModel()
                {
                    CouponType = during,
                };
                
                try
                {
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        var result = await _servicesListFoodandDining.GetGuestVouchers(getVouchersParameters);
                        CanCreateVoucher = result.IsVoucherValid;
                        // With one or more vouchers the placeholders are replaced; in the empty,
                        // offline and error branches the placeholder rows stay in UpcomingVouchers
                        // and only the two flags change.
                        if (result.Vouchers.Count>0)
                        {
                            FetchVouchersFromResult(result.Vouchers);
                            VouchersAvailable = true;
                            NoVouchersAvailable = false;
                        }
                        else
                        {
                            VouchersAvailable = false;
                            NoVouchersAvailable = true;
                        }
                    }
                    else
                    {
                        VouchersAvailable = false;
                        NoVouchersAvailable = true;
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    }
                }
                catch (System.Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    VouchersAvailable = false;
                    NoVouchersAvailable = true;
                    CoreAppData.GetInstance.InvokeToast(Core.Resources.AppResources.CouldntFetchUpcoming);
                }
                finally
                {
                    // Runs on every path, so the pull-to-refresh indicator stops and the form
                    // button works again even after a failure.
                    IsVoucherListRefreshed = ShowShimmer = false;
                }
            });
        }

        /// <summary>
        /// Replaces the list with the fetched vouchers, tagging each as upcoming. The notice
        /// becomes plural for more than one voucher and singular otherwise: for example, 2 vouchers
        /// give the plural text and 1 gives the singular text.
        /// </summary>
        private void FetchVouchersFromResult(List<VouchersModel> vouchers)
        {
            // Empties the current collection, which still holds the placeholder rows, before the
            // new one is built.
            UpcomingVouchers.Clear();
            ObservableCollection<VouchersModel> collection=new ObservableCollection<VouchersModel>();
            foreach (VouchersModel item in vouchers)
            {
                item.Type = Core.Resources.AppResources.UpcomingLowerCase;
               collection.Add(item);
            }
            if (collection.Count>1)
            {
                AlertInformation = Core.Resources.AppResources.BarcodeAvailabilityPlural;
            }
            else
            {
                AlertInformation = Core.Resources.AppResources.BarcodeAvailabilitySingular;
            }
            // Assigning a new collection raises a single UpcomingVouchers change notification
            // instead of one per added item.
            UpcomingVouchers = new ObservableCollection<VouchersModel> (collection);
        }

        private void RefreshVouchersListAction()
        {
            GetMealVouchers(Core.Resources.AppResources.UpcomingLowerCase);
        }

        /// <summary>
        /// Only records the voucher and shows the popup; no delete request happens here. The popup
        /// receives the navigation service, and the delete runs once navigation brings back the
        /// "DeleteVoucher" parameter.
        /// </summary>
        private async Task DeleteVoucherPopUp(VouchersModel model)
        {
            ProxyVoucher = model;
            DeleteVoucherPopUp popUp = new DeleteVoucherPopUp(NavigationService);
            await PopupNavigation.Instance.PushAsync(popUp);
        }

        /// <summary>
        /// Deletes the voucher in ProxyVoucher and reloads the list on success; a toast reports
        /// success or failure. When offline it only shows the connectivity alert.
        /// </summary>
        private async Task DeleteVoucherAction()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    IsBusy = true;
                    // The service takes the voucher id as a string.
                    var response = await _servicesListFoodandDining.DeleteVoucher(ProxyVoucher.GuesVoucherID.ToString());
                    if (response.Code == HttpResponseCode.Instance.Success)
                    {
                            // The reload is not awaited; it queues its own fetch, so the success
                            // toast can appear while placeholders are showing.
                            GetMealVouchers(Core.Resources.AppResources.UpcomingLowerCase);
                            CoreAppData.GetInstance.InvokeToast(Core.Resources.AppResources.VoucherDeleted);
                       
                    }
                    else
                    {
                        CoreAppData.GetInstance.InvokeToast(Core.Resources.AppResources.CouldntDeleteVoucher);
                    }
                }
                catch (System.Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    CoreAppData.GetInstance.InvokeToast(Core.Resources.AppResources.CouldntDeleteVoucher);
                }
                finally
                {
                    // Cleared after every connected attempt, whether it succeeded or failed, so a
                    // later delete cannot reuse this voucher by mistake.
                    ProxyVoucher = null;
                    IsBusy = false;
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }
        #endregion

        #region Overrides
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // Only the presence of the key matters; its value is never read.
            if (parameters.ContainsKey("DeleteVoucher"))
                Device.BeginInvokeOnMainThread(async () => await DeleteVoucherAction());
        }
        #endregion
        #region Action
        /// <summary>
        /// Shows five loading rows with ShowShimmer set and dummy "x" text, and sets the flags so
        /// that the list, not the empty state, is shown while data loads.
        /// </summary>
        public void LoadPlaceHolderData()
        {
            string placeholderString = "xxxxxxxxxxxx";
            // A new collection is created instead of clearing the old one, so the assignment
            // raises a change notification and the view rebinds.
            UpcomingVouchers = new ObservableCollection<VouchersModel>();
            for (int i = 0; i < 5; i++)
            {
                var Vouchershimmer = new VouchersModel   //For Guest form Shimmer
                {
                    GuestName = placeholderString,
                    GuestEmailID= placeholderString,
                    ShowShimmer = true,
                    Type=Core.Resources.AppResources.TodayLowerCase,
                    GuestType= placeholderString,
                    EmailID= placeholderString,
                    GuestBarCode= placeholderString,
                };
                UpcomingVouchers.Add(Vouchershimmer);
            }
            NoVouchersAvailable = false;
            VouchersAvailable = true;
        }
        #endregion
    }
}
