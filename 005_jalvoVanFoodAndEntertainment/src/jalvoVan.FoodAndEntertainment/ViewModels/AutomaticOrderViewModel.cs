/*
 * Lets the user schedule one recurring snack order. It loads the snack catalogue and the user's
 * saved automatic order, lets them pick a snack through a popup and a time through a TimePicker,
 * and posts the order, or its disabling, through IFoodAndDiningServices. The constructor queues
 * GetData on the main thread, and GetData loads the snacks before the saved order so the saved
 * snack can be highlighted in a list that is already filled. The last entry of
 * PreviousAutomaticOrder is treated as the current saved order throughout. Two flags,
 * _IsPreviousOrderSet and _CanDeleteCurrentOrder, decide whether turning the switch off disables
 * the saved server order or the one posted in this session.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.FoodAndEntertainment.Models;
using jalvoVan.FoodAndEntertainment.Services;
using jalvoVan.FoodAndEntertainment.Views;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.ViewModels
{
    public class AutomaticOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Service used for every read and post here; it is assigned before GetData is queued, so
        /// the loads can use it.
        /// </summary>
        private readonly IFoodAndDiningServices foodAndDiningServices;
        #region Private Variables

        private bool _CreateOrderVisible;

        private string _TimeLabel;

        private bool _EnableTimePicker;

        /// <summary>
        /// Snack currently chosen for the order. It is set from the saved order, from a popup
        /// selection or by OpenPopUp when nothing is chosen, and it is set back to null after a
        /// successful disable.
        /// </summary>
        Snacks ProxySnack;

        private bool _ReminderToggled;

        private string _MySnackLabel;

        private bool _IsOrderLayoutVisible;

        /// <summary>
        /// Saved orders returned by the server; only the last element is read, and only after
        /// checking that the list is not empty.
        /// </summary>
        private List<MyAutomaticOrder> PreviousAutomaticOrder;

        /// <summary>
        /// True while the loaded saved order is the one in effect; it is cleared once an order is
        /// posted or disabled in this session.
        /// </summary>
        private bool _IsPreviousOrderSet;

        /// <summary>
        /// Set after a successful post or disable, so a later switch-off disables the order built
        /// from the current selection rather than the saved one.
        /// </summary>
        private bool _CanDeleteCurrentOrder;

        /// <summary>
        /// Time of the saved order, compared with the picked time so that choosing the same time
        /// again does not show the create button; it stays null when there is no saved order.
        /// </summary>
        string _MyPreviousOrderTime;

        #endregion

        #region Public Variables

        public bool CreateOrderVisible
        {
            get
            {
                return _CreateOrderVisible;
            }
            set
            {
                _CreateOrderVisible = value;

                RaisePropertyChanged("CreateOrderVisible");
            }
        }

        public string TimeLabel
        {
            get
            {
                return _TimeLabel;
            }
            set
            {
                _TimeLabel = value;

                RaisePropertyChanged("TimeLabel");
            }
        }

        public bool EnableTimePicker
        {
            get
            {
                return _EnableTimePicker;
            }
            set
            {
                _EnableTimePicker = value;

                RaisePropertyChanged("EnableTimePicker");
            }
        }

        public bool ReminderToggled
        {
            get
            {
                return _ReminderToggled;
            }
            set
            {
                _ReminderToggled = value;

                RaisePropertyChanged("ReminderToggled");
            }
        }

        public string MySnackLabel
        {
            get
            {
                return _MySnackLabel;
            }
            set
            {
                _MySnackLabel = value;

                RaisePropertyChanged("MySnackLabel");
            }
        }


        public bool IsOrderLayoutVisible
        {
            get
            {
                return _IsOrderLayoutVisible;
            }
            set
            {
                _IsOrderLayoutVisible = value;

                RaisePropertyChanged("IsOrderLayoutVisible");
            }
        }

        public ObservableCollection<Snacks> SnacksAndBeveragesList { get; set; }

        public ICommand OrderCommand { get; private set; }

        public ICommand OnTimePickerCommand { get; private set; }

        public ICommand PopUpCommand { get; private set; }

        public ICommand SelectedItemCategories { get; private set; }

        public ICommand ToggleSwitchCommand { get; private set; }

        #endregion

        #region Constructors

        public AutomaticOrderViewModel(INavigationService navigationService,IFoodAndDiningServices _foodAndDiningServices) : base(navigationService)
        {
            CreateOrderVisible = false;

            IsOrderLayoutVisible = false;

            // Commands that return a Task are wrapped in async lambdas so they can be bound as
            // ICommand; SelectedItemCategories receives the tapped Snacks as its parameter.
            OrderCommand = new Command(async () => await OrderAction());

            OnTimePickerCommand = new Command(OnTimePicker);

            ToggleSwitchCommand= new Command(async () => await ToggleAction());

            PopUpCommand = new Command(OpenPopUp);

            SelectedItemCategories = new Command<Snacks>(SelectedCategoriesAction);

            foodAndDiningServices = _foodAndDiningServices;

            SnacksAndBeveragesList = new ObservableCollection<Snacks>();

            // Until a saved order loads, the label starts at the current time, in the same format
            // that OnTimePicker and ExtractMilitaryTime parse back.
            TimeLabel = DateTime.Now.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);

            MySnackLabel = AppResources.SelectSnackLabel;

            // Loading is queued on the main thread rather than awaited, because a constructor
            // cannot await.
            Device.BeginInvokeOnMainThread(async () =>
            {

                await GetData();

            });

        }

        #endregion

        #region Get Data

        public async Task GetData()
        {
            // Order matters here: GetPreviousOrder calls CheckSnackListCount, which can only
            // highlight the saved snack if the list has already been filled.
            await GetAllSnacks();

            await GetPreviousOrder();
        }


        #endregion

        #region Get ALL Snacks

        public async Task GetAllSnacks()
        {
            // Without internet nothing is loaded and no message is shown, so the list stays as it
            // was.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {

                    IsBusy = true;

                    SnacksResponse _response = await foodAndDiningServices.GetSnacksAndBeverages();

                    if (_response.Response.Code == HttpResponseCode.Instance.Success)
                    {

                        // The list is cleared before refilling so repeated loads don't add
                        // duplicates, and each snack is reset to the unselected colors.
                        SnacksAndBeveragesList.Clear();

                        foreach (var snack in _response.Response.Data)
                        {
                            snack.TextColor = "#252525";

                            snack.SelectedTabColor = "Transparent";

                            SnacksAndBeveragesList.Add(snack);
                        }


                    }
                    else
                    {
                        // A non-success code only shows a toast and leaves the list unchanged.
                        CoreAppData.GetInstance.InvokeToast(AppResources.SnacksBeveragesNotAvailable);
                    }

                }
                catch (Exception e)
                {
                    // Exceptions from the call or from reading the response are logged and shown
                    // as a toast; the finally clears IsBusy on every path.
                    AnalyticsSingleton.GetInstance.Analyze(e);

                    CoreAppData.GetInstance.InvokeToast(AppResources.CouldntFetchSnacksBeverages);

                }
                finally
                {
                    IsBusy = false;
                }
            }



        }

        #endregion

        #region Get My Previous Order

        public async Task GetPreviousOrder()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {

                    IsBusy = true;

                    MyAutomaticOrderResponse _response = await foodAndDiningServices.GetMyPreviousOrder();

                    if (_response.Response.Code == HttpResponseCode.Instance.Success)
                    {

                        PreviousAutomaticOrder = _response.Response.Data;

                        // A null or empty list leaves the labels, the switch and ProxySnack at
                        // their defaults, so the screen starts as a new order.
                        if (PreviousAutomaticOrder != null && PreviousAutomaticOrder.Count > 0)
                        {
                            _IsPreviousOrderSet = true;

                            // The chained assignment stores the saved time both as the displayed
                            // label and as the value OnTimePicker compares against later.
                            _MyPreviousOrderTime = TimeLabel = PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].OrderTime;

                            // The switch is on only when AutoOrderEnable is exactly 1; any other
                            // value leaves it off.
                            ReminderToggled = PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].AutoOrderEnable == 1 ? true : false;

                            MySnackLabel = PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].SnackName;

                            // ProxySnack is rebuilt from the saved order, using the same color
                            // pair that CheckSnackListCount gives the matching list item.
                            ProxySnack = new Snacks
                            {
                                SelectedTabColor = "#0071C5",
                                TextColor = "#FFFFFF",
                                SnackId = PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].SnackID,
                                SnackName = PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].SnackName
                            };

                            CheckSnackListCount();

                        }


                    }

                }
                catch (Exception e)
                {
                    // Failures here are only logged, with no toast, unlike GetAllSnacks.
                    AnalyticsSingleton.GetInstance.Analyze(e);

                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Gives the selected colors to the list item whose SnackId matches the saved order's
        /// snack. It does nothing when the list is empty, and it needs PreviousAutomaticOrder to be
        /// non-empty, which its caller checks first.
        /// </summary>
        private void CheckSnackListCount()
        {
            if (SnacksAndBeveragesList.Count > 0)
            {
                foreach (var snack in SnacksAndBeveragesList)
                {
                    if (snack.SnackId == PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].SnackID)
                    {
                        snack.TextColor = "#FFFFFF";

                        snack.SelectedTabColor = "#0071C5";
                    }

                }
            }
        }

        #region Toggle Switch Action

        /// <summary>
        /// Reads ReminderToggled as the new switch state. Turning it on reveals the order layout;
        /// turning it off disables an order when one is known, then hides both the layout and the
        /// create button.
        /// </summary>
        public async Task ToggleAction()
        {
            if (ReminderToggled)
            {
                IsOrderLayoutVisible = true;
            }
            else
            {
                //Automatic Order Toggled Off - Disable Order
                if (_IsPreviousOrderSet)
                {
                    // _IsPreviousOrderSet is checked first. A saved order is disabled with its own
                    // ID, time and snack (type 1); otherwise an order posted in this session is
                    // disabled using the current label and ProxySnack (type 2). With neither flag
                    // set, nothing is posted.
                    await DisableOrder(1);
                }
                else if (_CanDeleteCurrentOrder)
                {
                    await DisableOrder(2);
                }

                IsOrderLayoutVisible = false;

                CreateOrderVisible = false;
            }
        }

        #endregion

        /// <summary>
        /// Example: with a saved order for snack 5, tapping snack 5 hides the create button and
        /// tapping snack 7 shows it; with no saved order, any tap shows it. The label and
        /// ProxySnack always follow the tapped snack.
        /// </summary>
        public void SelectedCategoriesAction(Snacks snack)
        {
             
            if(_IsPreviousOrderSet)
             {
                CreateOrderVisible = snack.SnackId == PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].SnackID ? false : true;
            }
            else
            {
                CreateOrderVisible = true;
            } 

            ProxySnack = snack;

            MySnackLabel = snack.SnackName;
        }

        #region Open Toppings Pop Up
        private void OpenPopUp()
        {

            // The popup opens only while CoreAppData.RgPluginWait is false.
            if (!CoreAppData.RgPluginWait)
            {

                // Unsubscribing first keeps a single handler registered no matter how often the
                // popup is opened, so one selection calls SelectedCategoriesAction once.
                MessagingCenter.Unsubscribe<SnacksPopUp, Snacks>(this, "SelectedSnackFlag");
                MessagingCenter.Subscribe<SnacksPopUp, Snacks>(this, "SelectedSnackFlag", (sender, arg) =>
                {

                    SelectedCategoriesAction(arg);
                });

                // With no snack chosen yet, a Snacks with only SnackId set is passed, so the popup
                // always receives a non-null current snack.
                if (ProxySnack == null)
                {
                    ProxySnack = new Snacks
                    {
                        SnackId = 11111
                    };
                }

                var popup = new SnacksPopUp(SnacksAndBeveragesList, ProxySnack);
                // The push is not awaited; the selection comes back later through the
                // MessagingCenter message.
                PopupNavigation.Instance.PushAsync(popup, true);
            }
        }
        #endregion

        #region Select Time

        private void OnTimePicker(object obj)
        {
            // The method only acts when the command parameter is a TimePicker; any other object is
            // ignored.
            if (obj.GetType() == typeof(TimePicker))
            {

                EnableTimePicker = true;

                TimePicker TimePicker = (TimePicker)obj;

                // Unfocusing first and then focusing again makes the picker open even when it
                // already has focus.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (TimePicker.IsFocused)
                    {
                        TimePicker.Unfocus();
                    }

                    TimePicker.Focus();

                });

                #region Set time of Time Picker
                // Seeds the picker with the label's time; if the label doesn't parse, the picker
                // keeps its current time.
                if (DateTime.TryParseExact(TimeLabel, DateConstants.DateFormats.TimeStringFormatWithSeconds,
                                CultureInfo.InvariantCulture,
                                DateTimeStyles.None, out DateTime dateTime))
                {
                    TimeSpan tempTime = dateTime.TimeOfDay;


                    TimePicker.Time = tempTime;
                }
                #endregion

                // Declared as null first so the lambda can refer to itself and unsubscribe, which
                // leaves no handler behind for the next call.
                EventHandler<FocusEventArgs> onUnfocused = null;

                onUnfocused = (object sender, FocusEventArgs args) =>
                {
                    #region Set Time later returne by Time picker

                    TimeSpan selectedTime = TimePicker.Time;

                    // Example: a picked 14:30 becomes today at 14:30 and is written back in the
                    // label's format, so it matches what ExtractMilitaryTime and the comparison
                    // below expect.
                    DateTime time = DateTime.Today.Add(selectedTime);

                    TimeLabel = time.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    #endregion

                    EnableTimePicker = false;

                    // The create button appears only for a time that differs from the saved one;
                    // with no saved order, _MyPreviousOrderTime is null and any time differs. The
                    // button is never hidden here.
                    if (TimeLabel != _MyPreviousOrderTime)
                    {
                        CreateOrderVisible = true;
                    }

                    TimePicker.Unfocused -= onUnfocused;

                };

                TimePicker.Unfocused += onUnfocused;

            }

        }

        #endregion

        #region Order Snack Action
        /// <summary>
        /// Posts an enabled order for ProxySnack at the label's time. ProxySnack must be set,
        /// because a null one ends in the catch with the failure toast.
        /// </summary>
        private async Task OrderAction()
        {
            try
            {
                IsBusy = true;
                // An OrderId of 0 is sent when there is no saved order; otherwise the saved
                // order's ID is reused.
                int orderId = 0;

                #region Previous Order != null
                if (PreviousAutomaticOrder != null && PreviousAutomaticOrder.Count > 0)
                {
                    orderId = PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].OrderID;
                }
                #endregion


                string militaryTime = ExtractMilitaryTime(TimeLabel);

                SnacksPostModel snackOrderBody = new SnacksPostModel
                {
                    OrderTime = militaryTime,
                    OrderId = orderId,
                    AutoOrderEnable = 1,
                    OrderStatus = 1,
                    SnackID = this.ProxySnack.SnackId,
                    WWID = CoreAppData.UserID

                };
                var orderSetResponse = await foodAndDiningServices.PostAutomaticOrder(snackOrderBody);

                if (orderSetResponse.Response.Code == HttpResponseCode.Instance.Success)
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.AutomaticOrderSet);

                    //Post First Success - Set create order button visible false

                    _CanDeleteCurrentOrder = true;
                    // After a successful post, the next switch-off disables this session's order
                    // (type 2) instead of the saved one.
                    _IsPreviousOrderSet = false;

                    CreateOrderVisible = false;

                }
                else
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.CouldntSetAutomaticOrder);
                }

            }
            catch (Exception e)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.CouldntSetAutomaticOrder);
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        # region Disable Order
        /// <summary>
        /// _TypeOfOrder 1 rebuilds the request from the last saved order; any other value uses
        /// TimeLabel, ProxySnack and an OrderId of 0. Both send AutoOrderEnable 0. Type 1 needs a
        /// non-empty PreviousAutomaticOrder, and the other type needs a non-null ProxySnack.
        /// </summary>
        private async Task DisableOrder(int _TypeOfOrder)
        {
            try
            {
                SnacksPostModel disableOrder;

                if (_TypeOfOrder == 1)
                {
                    string time = PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].OrderTime;
                    string militaryTime = ExtractMilitaryTime(time);
                    disableOrder = new SnacksPostModel
                    {
                        OrderTime = militaryTime,
                        OrderId = PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].OrderID,
                        AutoOrderEnable = 0,
                        OrderStatus = 1,
                        SnackID = PreviousAutomaticOrder[PreviousAutomaticOrder.Count - 1].SnackID,
                        WWID = CoreAppData.UserID

                    };
                }
                else
                {
                    string time = TimeLabel;
                    string militaryTime = ExtractMilitaryTime(time);
                    disableOrder = new SnacksPostModel
                    {
                        OrderTime = militaryTime,
                        OrderId = 0,
                        AutoOrderEnable = 0,
                        OrderStatus = 1,
                        SnackID = ProxySnack.SnackId,
                        WWID = CoreAppData.UserID

                    };
                }

                var orderSetResponse = await foodAndDiningServices.PostAutomaticOrder(disableOrder);

                if (orderSetResponse.Response.Code == HttpResponseCode.Instance.Success)
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.AutomaticOrderDisabled);

                    // After success, the screen returns to a fresh state: the default snack label,
                    // the current time, no chosen snack and every list item recolored. A later
                    // switch-off then takes the type 2 path.
                    _CanDeleteCurrentOrder = true;
                    _IsPreviousOrderSet = false;

                    CreateOrderVisible = false;

                    //Reset Labels
                    MySnackLabel = AppResources.SelectSnackLabel;

                    TimeLabel = DateTime.Now.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);

                    ProxySnack = null;

                    foreach (var item in SnacksAndBeveragesList)
                    {
                        item.SelectedTabColor = "#FFFFFF";

                        item.TextColor = "#252525";
                    }


                }
                else
                {
                    // On a non-success code the switch is turned back on so it matches the order
                    // that is still in effect; an exception does not do this.
                    ReminderToggled = true;

                    CoreAppData.GetInstance.InvokeToast(AppResources.CouldntDisableAutomaticOrder);
                }
            }
            catch (Exception e)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.CouldntDisableAutomaticOrder);
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion

        #region Helper Methods

        #region 12 Hour to Military Time

        /// <summary>
        /// Converts a time string in TimeStringFormatWithSeconds to HH:mm:ss; for example, a parsed
        /// 2:30 PM becomes 14:30:00 because HH is the 24-hour hour. Input that doesn't parse,
        /// including null, returns "16:00:00".
        /// </summary>
        private string ExtractMilitaryTime(string time)
        {
            string Time = "16:00:00";

            if (DateTime.TryParseExact(time, DateConstants.DateFormats.TimeStringFormatWithSeconds,
                                  CultureInfo.InvariantCulture,
                                  DateTimeStyles.None, out DateTime dateTime))

            {
                TimeSpan tempTime = dateTime.TimeOfDay;

                Time = (DateTime.Today.Add(tempTime)).ToString("HH:mm:ss");

            }
            return Time;
        }

        #endregion
        #endregion




    }




}
