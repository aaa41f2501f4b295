/*
 * View model for the accepted-carpool screen, which lists active rides for one departure date.
 * Init sets that date to today and loads rides. The date can then be changed through a native
 * DatePicker, or through a calendar popup on UWP. Every path ends the same way: it writes
 * DepartDateLabel for display and APIDepartDate in a second format, then reloads through
 * GetCarpoolActiveRides on a background task, with IsBusy raised until that task ends.
 * LoadPlaceHolderData fills ActiveRides with shimmer placeholder rows.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Models;
using jalvoVan.Core.Popups;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Helpers;
using jalvoVan.ParkAndRide.Models.Carpool;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using jalvoVan.ParkAndRide.Models;
using jalvoVan.ParkAndRide.Services;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    public class CarpoolAcceptedViewModel : BaseMainViewModel
    {
        #region ---- Object Initialization ----

        /// <summary>
        /// Chooses the date-selection path by platform: the async calendar popup on UWP, otherwise
        /// the DatePicker passed in as the command parameter.
        /// </summary>
        public DelegateCommand<object> OnDepartDatePickerCommand => new DelegateCommand<object>(async (x) => {
            if (Device.RuntimePlatform == "UWP")
            {
                await UWPDepartDatePicker();
            }
            else
            {
                OnDepartDatePicker(x);
            }
        });

        public ICommand CustomCreateCommuteCommand { get; private set; }

        #endregion

        #region -------Constructor-------

        public CarpoolAcceptedViewModel(INavigationService navigationService,
            IParkAndRideServices parkAndRideServices,
            IPageDialogService pageDialogService) : base(navigationService, parkAndRideServices, pageDialogService)
        {
            // Passes NavData.CarpoolAcceptedPage to CreateCommuteCommandAction as its argument.
            CustomCreateCommuteCommand = new Command(async () => {
                await CreateCommuteCommandAction(NavData.CarpoolAcceptedPage);
            });
        }

        public async Task Init()
        {
            try
            {
                NoDataTextVisibility = false;
                // The label uses the ddmmyyyyString format with "-" replaced by "/". APIDepartDate
                // keeps the yyyymmddString format unchanged.
                DepartDateLabel = DateTime.Now.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                APIDepartDate = DateTime.Now.ToString(DateFormats.yyyymmddString);

                MainView = Helper.CarpoolMainView;
                IsBusy = true;
                // ContinueWith runs whether the load finishes, faults or is cancelled, so IsBusy
                // is cleared in every case. A fault in the load is not rethrown by this await.
                await Task.Run(GetCarpoolActiveRides).ContinueWith((t1) => { IsBusy = false; });
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }


        #endregion

        #region -------- View Methods --------



        private void OnDepartDatePicker(object obj)
        {
            if(Device.RuntimePlatform == "UWP")
            {
                return;
            }
            try
            {
                // Only a DatePicker parameter is handled; a parameter of any other type does
                // nothing.
                if (obj.GetType() == typeof(DatePicker))
                {
                    var picker = (DatePicker)obj;
                    EnableDepartDatePickerCommand = true;
                    // Unfocuses a picker that is still focused before calling Focus, so it
                    // receives a fresh focus.
                    Device.BeginInvokeOnMainThread(() => {
                        if (picker.IsFocused)
                        {
                            picker.Unfocus();
                        }
                        picker.Focus();
                    });

                    if (Device.RuntimePlatform != "UWP")
                    {
                        // Preselects the label's date in the picker when it parses with
                        // ddmmyyyyString; otherwise the picker keeps its current date.
                        if (DateTime.TryParseExact(DepartDateLabel, DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedStart))
                        {
                            picker.Date = parsedStart;
                        }

                        // Local handler that reads picker.Date when the picker loses focus, then
                        // removes itself after its first run. Each time the command fires it
                        // subscribes once, so a close triggers one reload rather than one per
                        // earlier opening.
                        void handler(object sender, FocusEventArgs args)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                DepartDateLabel = picker.Date.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                                APIDepartDate = picker.Date.ToString(DateFormats.yyyymmddString);
                                EnableDepartDatePickerCommand = false;

                                IsBusy = true;
                                await Task.Run(GetCarpoolActiveRides)
                                    .ContinueWith((t1) => { IsBusy = false; });
                            });

                            picker.Unfocused -= handler;
                        }
                        picker.Unfocused += handler;

                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async Task UWPDepartDatePicker()
        {
            if (DateTime.TryParseExact(DepartDateLabel, DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedStart))
            {
                // The calendar allows dates from today through one month ahead and opens on the
                // date parsed from the label. Nothing happens if the label does not parse or the
                // popup is not confirmed with OK.
                var result = await CoreAppData.GetInstance.RgCalendar(DateTime.Now, DateTime.Now.AddMonths(1), parsedStart);
                if (result.IsOK)
                {
                    SetDepartDate(result.SelectedDate);
                }
            }

           
        }

        private void SetDepartDate(DateTime dateResult)
        {
            // Does the same steps as the DatePicker unfocus handler, dispatched to the main thread
            // since it sets bound properties.
            Device.BeginInvokeOnMainThread(async () => {
                DepartDateLabel = dateResult.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                APIDepartDate = dateResult.ToString(DateFormats.yyyymmddString);
                EnableDepartDatePickerCommand = false;

                IsBusy = true;
                await Task.Run(GetCarpoolActiveRides)
                    .ContinueWith((t1) => { IsBusy = false; });
            });
        }

        public void LoadPlaceHolderData()
        {
            var shimmerVal = "xxxxxxxxxx";
            // Replaces ActiveRides with five placeholder rows. Each has ShowShimmer set to true, a
            // fixed filler Title and CellType set to the Available resource.
            ActiveRides = new ObservableCollection<GetUserCarpoolAcceptedData>();
            for (int i = 0; i < 5; i++)
            {
                var body = new GetUserCarpoolAcceptedData()
                {
                    Title = shimmerVal,
                    CellType= AppResources.Available,
                    ShowShimmer = true,                   
                };
                ActiveRides.Add(body);
            }
        }




        #endregion

        #region -------API Methods ---------




        #endregion
    }
}
