/*
 * Lists open carpool ride offers for a chosen departure date and lets the user change that date.
 * The date is picked in one of two ways: on UWP a popup calendar opens, and on other platforms the
 * bound `DatePicker` is focused and read back when it loses focus. Every path writes the same two
 * fields: `DepartDateLabel` for display (dashes swapped for slashes) and `APIDepartDate` in
 * year-first form. It then reloads offers on a background task, with `IsBusy` set around the call.
 * `LoadPlaceHolderData` fills the list with shimmer rows.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
	public class CarPoolOpenViewModel : BaseMainViewModel
	{
        public ICommand CustomCreateCommuteCommand { get; private set; }

        /// <summary>
        /// The command argument is used only off UWP, where it is expected to be the `DatePicker`
        /// itself; on UWP the argument is ignored and the calendar popup is awaited instead.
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

        public CarPoolOpenViewModel(INavigationService navigationService,
            IParkAndRideServices parkAndRideServices,
            IPageDialogService pageDialogService) : base(navigationService, parkAndRideServices, pageDialogService)
        {
            // Passes the open-rides page identifier to the base class's commute-creation action.
            CustomCreateCommuteCommand = new Command(async () => await CreateCommuteCommandAction(NavData.CarpoolOpenPage));
        }

        /// <summary>
        /// Hides the no-data text, defaults both date fields to today, and shows the carpool main
        /// view before the first load; exceptions go to analytics rather than propagating.
        /// </summary>
        public async Task Init()
        {
            try
            {
                NoDataTextVisibility = false;

                DepartDateLabel = DateTime.Now.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                APIDepartDate = DateTime.Now.ToString(DateFormats.yyyymmddString);

                MainView = Helper.CarpoolMainView;

                IsBusy = true;
                // `GetCarpoolRideOffers` runs on a thread-pool thread; `ContinueWith` runs whether
                // that task succeeds or faults, so `IsBusy` is cleared either way.
                await Task.Run(() => { GetCarpoolRideOffers(); }).ContinueWith(t1 =>
                {
                    IsBusy = false;
                });

            }
            catch (Exception e)
            {
                jalvoVan.Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        void OnDepartDatePicker(object obj)
        {
            if (Device.RuntimePlatform == "UWP")
            {
                return;
            }

            try
            {
                // This is an exact type match, so any other argument, including a `DatePicker`
                // subclass, is silently ignored.
                if (obj.GetType() == typeof(DatePicker))
                {
                    var picker = (DatePicker)obj;
                    EnableDepartDatePickerCommand = true;
                    // Unfocusing before focusing makes the native picker open again even when the
                    // control already holds focus.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Force to focus again.
                        if (picker.IsFocused)
                        {
                            picker.Unfocus();
                        }
                        picker.Focus();
                    });

                    // Operation after selecting the date.
                    if (Device.RuntimePlatform != "UWP")
                    {
                        DateTime currentDate;
                        // Seeds the picker with the date currently shown when the label parses
                        // with this format; otherwise the picker keeps whatever date it had.
                        if (DateTime.TryParseExact(DepartDateLabel,
                                       DateFormats.ddmmyyyyString,
                                       System.Globalization.CultureInfo.InvariantCulture,
                                       System.Globalization.DateTimeStyles.None,
                                       out currentDate))
                        {
                            picker.Date = currentDate;
                        }

                        // The handler is declared as null first so the lambda can refer to itself
                        // and detach after one run; without that, each tap would add another
                        // handler and trigger one extra reload per earlier tap.
                        EventHandler<FocusEventArgs> onUnfocused = null;
                        onUnfocused = (sender, args) => {

                            Device.BeginInvokeOnMainThread(async () => {

                                // Whatever date the picker holds when focus leaves is taken as the
                                // selection, then offers are reloaded as in `Init`.
                                DepartDateLabel = picker.Date.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                                APIDepartDate = picker.Date.ToString(DateFormats.yyyymmddString);
                                EnableDepartDatePickerCommand = false;

                                IsBusy = true;
                                await Task.Run(() => { GetCarpoolRideOffers(); }).ContinueWith(t1 =>
                                {
                                    IsBusy = false;
                                });
                            });

                            picker.Unfocused -= onUnfocused;
                        };
                        picker.Unfocused += onUnfocused;
                    }
                }
            }
            catch (Exception e)
            {
                jalvoVan.Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        async Task UWPDepartDatePicker()
        {
            DateTime result;

            if (DateTime.TryParseExact(DepartDateLabel,
                           DateFormats.ddmmyyyyString,
                           System.Globalization.CultureInfo.InvariantCulture,
                           System.Globalization.DateTimeStyles.None,
                           out result))
            {
                // The calendar only allows dates from today to one month ahead and starts on the
                // shown date; if the label does not parse, no calendar is opened.
                var dateResult = await CoreAppData.GetInstance.RgCalendar(DateTime.Now, DateTime.Now.AddMonths(1), result);

                // A cancelled calendar leaves both date fields and the list unchanged.
                if (dateResult.IsOK)
                {
                    SetDepartDate(dateResult.SelectedDate);
                }
            }
        }

        void SetDepartDate(DateTime dateResult)
        {
            // The bound properties and the reload are queued onto the UI thread, since this can be
            // reached after an awaited popup.
            Device.BeginInvokeOnMainThread(async () => {

                DepartDateLabel = dateResult.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                APIDepartDate = dateResult.ToString(DateFormats.yyyymmddString);
                EnableDepartDatePickerCommand = false;

                IsBusy = true;
                await Task.Run(() => { GetCarpoolRideOffers(); }).ContinueWith(t1 =>
                {
                    IsBusy = false;
                });
            });
        }

        public void LoadPlaceHolderData()
        {
            var placeHolderLabel = "xxxxxxxxxx";
            // Replaces the collection with a new one rather than clearing it, then adds five
            // identical rows marked `Available` with shimmer on.
            OpenRides = new System.Collections.ObjectModel.ObservableCollection<GetUserCarpoolOpenData>();

            for (int i = 0; i < 5; i++)
            {
                var data = new GetUserCarpoolOpenData()
                {
                    Title = placeHolderLabel,
                    CellType = AppResources.Available,
                    ShowShimmer = true,
                };
                OpenRides.Add(data);
            }
        }


    }
}
