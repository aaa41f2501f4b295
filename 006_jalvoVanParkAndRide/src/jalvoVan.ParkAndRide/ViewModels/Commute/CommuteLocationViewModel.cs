/*
 * Lets the user choose a commute home location: typing in an autocomplete field fetches place
 * predictions, the chosen place is resolved to coordinates and a country through a place-details
 * HTTP request, and the result is posted with building details to the park-and-ride service. Text
 * changes in AutoCompleteText start background prediction fetches, and their results are applied
 * to GoogleLocationList on the main thread. Picking an entry sets SelectedLocation, which copies
 * its address back into AutoCompleteText. CreateDoneAction runs GetGeoCodeAsync to fill
 * coordinates and country on SelectedLocation, and starts SaveUserLocation only when that
 * succeeds. IsEnableCreate and CreateDoneOpacity are set as a pair: enabled with 1, or disabled
 * with 0.5.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.ParkAndRide.Models.Commute;
using jalvoVan.ParkAndRide.Models.Google;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.ParkAndRide.Services;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static jalvoVan.Core.CoreAppData;
using static jalvoVan.ParkAndRide.ParkAndRideAppData;

namespace jalvoVan.ParkAndRide.ViewModels.Commute
{
    public class CommuteLocationViewModel : ViewModelBase
    {
        /// <summary>
        /// One HttpClient shared by every instance of this view model, created on the first read of
        /// HttpClientInstance.
        /// </summary>
        static HttpClient _httpClientInstance;

        public static HttpClient HttpClientInstance => _httpClientInstance ?? (_httpClientInstance = new HttpClient());

        /// <summary>
        /// Holds the prediction results; GetPlacesPredictionsAsync replaces the whole collection
        /// instead of editing it.
        /// </summary>
        ObservableCollection<AddressInfo> _googleLocationList = new ObservableCollection<AddressInfo>();
        readonly IParkAndRideServices _parkAndRideServices;
        string _autoCompleteText;
        string _buildingDetails;
        bool _mainView;
        bool _isEntryFocused;
        bool _isEnableCreate;
        bool _isAutoCompleteVisibility;
        /// <summary>
        /// Paired with IsEnableCreate: 1 while the create/done action is enabled, 0.5 while it is
        /// disabled.
        /// </summary>
        double _createDoneOpacity;

        public bool MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                RaisePropertyChanged(nameof(MainView));
            }
        }


        /// <summary>
        /// On platforms other than UWP, focusing the entry hides the main view: IsEntryFocused true
        /// gives MainView false, and losing focus shows it again. On UWP, MainView is left as it
        /// is.
        /// </summary>
        public bool IsEntryFocused
        {
            get => _isEntryFocused;
            set
            {
                _isEntryFocused = value;
                RaisePropertyChanged("IsToFocused");
                if (Device.RuntimePlatform != "UWP")
                {
                    MainView = !_isEntryFocused;
                }
            }
        }

        public bool IsAutoCompleteVisibility
        {
            get => _isAutoCompleteVisibility;
            set
            {
                _isAutoCompleteVisibility = value;
                RaisePropertyChanged(nameof(IsAutoCompleteVisibility));
            }
        }

        public bool IsEnableCreate
        {
            get => _isEnableCreate;
            set
            {
                _isEnableCreate = value;
                RaisePropertyChanged(nameof(IsEnableCreate));
            }
        }

        public double CreateDoneOpacity
        {
            get => _createDoneOpacity;
            set
            {
                _createDoneOpacity = value;
                RaisePropertyChanged(nameof(CreateDoneOpacity));
            }
        }

        public string BuildingDetails
        {
            get => _buildingDetails;
            set
            {
                _buildingDetails = value;
                RaisePropertyChanged(nameof(BuildingDetails));
            }
        }

        /// <summary>
        /// Unchanged values are ignored, so writing back the same address from SelectedLocation
        /// neither raises change notifications nor starts a new prediction fetch.
        /// </summary>
        public string AutoCompleteText
        {
            get => _autoCompleteText;
            set
            {
                try
                {
                    if (_autoCompleteText != value)
                    {
                        _autoCompleteText = value;
                        RaisePropertyChanged(nameof(AutoCompleteText));

                        // When the text is cleared, the action stays enabled only if some list
                        // entry's address equals the now-empty text; otherwise it is disabled.
                        if (string.IsNullOrEmpty(_autoCompleteText))
                        {
                            if (GoogleLocationList.Any(x => x.Address == _autoCompleteText))
                            {
                                IsEnableCreate = true;
                                CreateDoneOpacity = 1;
                            }
                            else
                            {
                                IsEnableCreate = false;
                                CreateDoneOpacity = 0.5;
                            }
                        }
                        // The text differs from both the saved location and the current selection,
                        // so the user is typing something new. The action is enabled and
                        // predictions are fetched with the dropdown shown. This reads the field,
                        // so no empty AddressInfo is created, and a null selection counts as
                        // differing.
                        if (_autoCompleteText != ParkAndRideAppData.GetInstance.Location && _selectedLocation?.Address != _autoCompleteText)
                        {
                            IsEnableCreate = true;
                            CreateDoneOpacity = 1;

                            // The call is queued on the main thread and then moved to the thread
                            // pool by Task.Run. GetPlacesPredictionsAsync posts its results back
                            // to the main thread itself.
                            Device.BeginInvokeOnMainThread(() =>
                             {
                                 Task.Run(async () =>
                                 {
                                     await GetPlacesPredictionsAsync(true);
                                 });
                             });
                        }

                        // This runs after the block above and can undo its enabling. For example,
                        // with "A St" selected and the text changed to "A Str", the block above
                        // enables the action and starts a fetch, and this block disables it again.
                        if (_selectedLocation != null)
                        {
                            if (_selectedLocation.Address != _autoCompleteText)
                            {
                                IsEnableCreate = false;
                                CreateDoneOpacity = 0.5;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            }
        }

        AddressInfo _selectedLocation;
        /// <summary>
        /// The getter never returns null; it creates an empty AddressInfo on its first read. The
        /// setter reads value.Address, so it needs a non-null value.
        /// </summary>
        public AddressInfo SelectedLocation
        {
            get => _selectedLocation ?? (_selectedLocation = new AddressInfo());
            set
            {
                _selectedLocation = value;
                RaisePropertyChanged("SelectedAddress");

                if (_selectedLocation.Address != null)
                {
                    // A selection equal to the saved location skips this check and keeps the
                    // current enabled state.
                    if (SelectedLocation.Address != ParkAndRideAppData.GetInstance.Location)
                    {
                        if (GoogleLocationList.Any(x => x.Address == SelectedLocation.Address))
                        {
                            IsEnableCreate = true;
                            CreateDoneOpacity = 1;
                        }
                        else
                        {
                            IsEnableCreate = false;
                            CreateDoneOpacity = 0.5;
                        }
                    }
                    // A non-empty address is copied into AutoCompleteText, the dropdown is hidden,
                    // and the action is enabled whatever the check above decided. Because the text
                    // now equals the selection's address, the AutoCompleteText setter starts no
                    // fetch.
                    if (!string.IsNullOrEmpty(_selectedLocation.Address))
                    {
                        AutoCompleteText = _selectedLocation.Address;
                        IsAutoCompleteVisibility = false;
                        IsEnableCreate = true;
                        CreateDoneOpacity = 1;
                    }
                }
            }
        }

        public ObservableCollection<AddressInfo> GoogleLocationList
        {
            get => _googleLocationList;
            set
            {
                _googleLocationList = value;
                RaisePropertyChanged(nameof(GoogleLocationList));

            }
        }

        bool _CancelPopUpVisible;
        public bool CancelPopUpVisible
        {
            get => _CancelPopUpVisible;
            set
            {
                _CancelPopUpVisible = value;
                RaisePropertyChanged(nameof(CancelPopUpVisible));
            }
        }

        public ICommand CreateCancelCommand { get; set; }
        /// <summary>
        /// The getter builds a new DelegateCommand on every read.
        /// </summary>
        public DelegateCommand CreateDoneCommand => new DelegateCommand(async () => await CreateDoneAction());
        public ICommand CloseCommand { get; set; }
        public ICommand ProceedCommand { get; set; }


        public CommuteLocationViewModel(INavigationService navigationService, IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService) : base(navigationService)
        {
            _parkAndRideServices = parkAndRideServices;
            CreateCancelCommand = new Command(async () => await CreateCancelAction());
            ProceedCommand = new Command(async () => await ProceedCommandAction());
            CloseCommand = new Command(CloseCommandAction);

            MainView = true;
            try
            {
                // No selection exists yet, and the text equals the saved location, so the
                // AutoCompleteText setter starts no fetch here.
                AutoCompleteText = ParkAndRideAppData.GetInstance.Location;
                BuildingDetails = ParkAndRideAppData.GetInstance.UserHomeAddress;
                if (!string.IsNullOrEmpty(ParkAndRideAppData.GetInstance.Location))
                {
                    IsEnableCreate = true;
                    CreateDoneOpacity = 1;
                    // The fetch runs with the dropdown hidden, so the first prediction is selected
                    // automatically. That gives SelectedLocation a PlaceID for a later geocode.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Task.Run(async () =>
                        {
                            await GetPlacesPredictionsAsync(false);
                        });
                    });
                }
                else
                {
                    IsEnableCreate = false;
                    CreateDoneOpacity = 0.5;
                }
                // The placeholder "not available" resource text is shown as an empty building
                // field instead.
                if (BuildingDetails == AppResources.NA_Text)
                {
                    BuildingDetails = string.Empty;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// With true, the dropdown is shown and the selection is left alone. With false, the
        /// dropdown is hidden and the first result becomes SelectedLocation. The awaited
        /// continuation only queues the UI update on the main thread, so this method can finish
        /// before the list is applied.
        /// </summary>
        public async Task GetPlacesPredictionsAsync(bool autoCompleteVisibility)
        {
            Task<ObservableCollection<AddressInfo>> task;
            try
            {
                task = ParkAndRideAppData.GetInstance.GetPlacesPredictionsAsync(AutoCompleteText);

                await task.ContinueWith(t1 => Device.BeginInvokeOnMainThread(() =>
                {
                    // If the prediction task faulted or returned null, the dropdown is hidden and
                    // the existing list is kept.
                    if (t1.Exception == null && task.Result != null)
                    {
                        IsAutoCompleteVisibility = autoCompleteVisibility;
                        GoogleLocationList = task.Result;
                        if (GoogleLocationList.Count > 0)
                        {
                            if(!autoCompleteVisibility)
                            {
                                SelectedLocation = GoogleLocationList[0];
                            }
                        }
                    }
                    else
                    {
                        IsAutoCompleteVisibility = false;
                    }
                }));
            }
            catch (Exception ex)
            {
                // This catch handles exceptions thrown while starting the request. A faulted
                // prediction task does not reach it, because ContinueWith completes normally and
                // the fault is handled in the continuation.
                AnalyticsSingleton.GetInstance.Analyze(ex);
                Device.BeginInvokeOnMainThread(() =>
                {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.LocationFetchFailed);
                });
            }
        }

        /// <summary>
        /// Looks up SelectedLocation.PlaceID in the place-details API and writes the country name,
        /// latitude and longitude onto SelectedLocation. It returns true only when the status
        /// equals the OK resource text and a result is present. It returns false on a failed HTTP
        /// status, an empty body, any other status, a null result, or any exception.
        /// </summary>
        public async Task<bool> GetGeoCodeAsync()
        {
            try
            {
                // A two-minute timeout; when it expires, the cancelled send throws into the catch
                // below and the method returns false.
                var cancel = new CancellationTokenSource(TimeSpan.FromMinutes(2)).Token;
                // The place ID is URL-encoded. The base address and key come from app data, and a
                // country component filter is added to the query.
                using (var request = new HttpRequestMessage(HttpMethod.Get, $"{ParkAndRideAppData.GetInstance.GoogleMapsBaseAddress}maps/api/place/details/json?key={ParkAndRideAppData.GetInstance.GoogleMapsApiKey}&placeid={WebUtility.UrlEncode(SelectedLocation.PlaceID)}&components=country:il"))
                {
                    using (var message = await HttpClientInstance.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancel).ConfigureAwait(true))
                    {
                        if (message.IsSuccessStatusCode)
                        {
                            var response = await message.Content.ReadAsStringAsync().ConfigureAwait(false);
                            var json = response;
                            if (!string.IsNullOrEmpty(json))
                            {
                                // JSON deserialization runs on the thread pool.
                                var result = await Task.Run(() => JsonConvert.DeserializeObject<GooglePlaceDetailsRootObject>(json)).ConfigureAwait(false);
                                if (result.Status == AppResources.OkayLabel)
                                {
                                    if (result.Result != null)
                                    {
                                        // Only the first type of each address component is
                                        // checked, and the loop stops at the first "country"
                                        // match. If no component matches, CountryName keeps its
                                        // previous value.
                                        if (result.Result.Address_components.Count > 0)
                                        {
                                            for (int i = 0; i < result.Result.Address_components.Count; i++)
                                            {
                                                if (result.Result.Address_components[i].Types[0].Equals("country"))
                                                {
                                                    SelectedLocation.CountryName = result.Result.Address_components[i].Long_name.ToString();
                                                    break;
                                                }

                                            }
                                        }
                                        // The coordinates are set even when no country component
                                        // was found.
                                        SelectedLocation.Latitude = result.Result.Geometry.Location.Lat;
                                        SelectedLocation.Longitude = result.Result.Geometry.Location.Lng;
                                        return true;
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return false;
        }

        /// <summary>
        /// Needs non-empty text. It disables the action and marks the view busy, geocodes the
        /// selection, and on success starts SaveUserLocation without awaiting it. So the finally
        /// block can clear IsBusy while the save is still running, and SaveUserLocation clears it
        /// again when it finishes.
        /// </summary>
        public async Task CreateDoneAction()
        {
            try
            {
                if (!string.IsNullOrEmpty(AutoCompleteText))
                {
                    IsBusy = true;
                    IsEnableCreate = false;
                    CreateDoneOpacity = .5;
                    await Task.Run(() => GetGeoCodeAsync()).ContinueWith(t1 =>
                    {
                        // GetGeoCodeAsync catches its own exceptions and returns false, so
                        // failures usually arrive through the false result instead of
                        // t1.Exception. Both paths show the same alert.
                        if (t1.Exception == null)
                        {
                            if (t1.Result == true)
                            {
                                Task.Run(async () =>
                                {
                                    await SaveUserLocation();
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.SaveHomeLocationFailed);
                                });
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.SaveHomeLocationFailed);
                            });
                        }
                    });
                }
                else
                {
                    // With empty text, no request is made and the user is asked to pick a
                    // location; the finally block still clears IsBusy.
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.SelectCommuteLocation);
                }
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
        /// Runs only with internet access. It builds the request from the selection and the
        /// building details, then posts it. A Success message shows a toast and leaves the page,
        /// any other message is shown as an alert, and a null response shows nothing.
        /// </summary>
        public async Task SaveUserLocation()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // A null building field becomes empty, so the posted Address is never null and
                    // the toast branch below can test for emptiness.
                    if (BuildingDetails == null)
                        BuildingDetails = string.Empty;

                    SaveUserLocationModel saveUserLocation = new SaveUserLocationModel
                    {
                        Wwid = CoreAppData.UserID,
                        LocationName = SelectedLocation.Address,
                        Address = BuildingDetails,
                        Latitude = SelectedLocation.Latitude.ToString(),
                        Longitude = SelectedLocation.Longitude.ToString(),
                        Country = SelectedLocation.CountryName
                    };
                    var userHomeLocation = await _parkAndRideServices.PostUserHomeLocation(saveUserLocation);
                    if(userHomeLocation != null)
                    {
                        if (userHomeLocation.Message == AppResources.Success)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // For example, building "Apt 4" and address "1 Main St" give "Apt
                                // 4, 1 Main St" followed by the SetAsHomeAddress resource text.
                                // With no building, only the address and that text are used.
                                string pogLocation = string.Empty;
                                if (!string.IsNullOrEmpty(BuildingDetails))
                                {
                                    pogLocation = BuildingDetails + ", " + SelectedLocation.Address + AppResources.SetAsHomeAddress;
                                }
                                else
                                {
                                    pogLocation = SelectedLocation.Address + AppResources.SetAsHomeAddress;
                                }
                                CoreAppData.GetInstance.InvokeToast(pogLocation);
                                // On UWP this navigates to the commute main page path; on other
                                // platforms it goes back one page. ProceedCommandAction uses the
                                // same split.
                                if (Device.RuntimePlatform == "UWP")
                                {
                                    await NavigationService.NavigateAsync(NavData.CommuteMainPagePath);
                                }
                                else
                                {
                                    await NavigationService.GoBackAsync();
                                }
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, userHomeLocation.Message.ToString());
                            });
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
                Device.BeginInvokeOnMainThread(() =>
                {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.SaveHomeLocationFailed);
                });
            }
            // This runs after success, failure and the no-connectivity alert alike, so the action
            // stays disabled until the text or selection enables it again.
            IsBusy = false;
            IsEnableCreate = false;
            CreateDoneOpacity = .5;
        }

        /// <summary>
        /// Shows a confirmation popup and waits for the user's choice. Confirming leaves through
        /// ProceedCommandAction; declining stays on the page with nothing saved.
        /// </summary>
        public async Task CreateCancelAction()
        {
            CustomDialogPopup confirmationPopup = new CustomDialogPopup(AppResources.CancelText, AppResources.ExitWithoutSavingHomeLocation, null, false);
            await PopupNavigation.Instance.PushAsync(confirmationPopup);
            var popUpAction = await confirmationPopup.Show();
            if (popUpAction)
            {
                await ProceedCommandAction();
            }

        }

        /// <summary>
        /// With no saved location, navigation goes to the home page under the hamburger menu using
        /// a relative path. Otherwise it leaves the same way as a successful save.
        /// </summary>
        async Task ProceedCommandAction()
        {
            try
            {
                if (string.IsNullOrEmpty(ParkAndRideAppData.GetInstance.Location))
                {
                    await NavigationService.NavigateAsync("../HamburgerMenuPage/NavigationPage/HomePage");
                }
                else
                {
                    if (Device.RuntimePlatform == "UWP")
                    {
                        await NavigationService.NavigateAsync(NavData.CommuteMainPagePath);
                    }
                    else
                    {
                        await NavigationService.GoBackAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Backs CloseCommand and only clears the cancel-popup flag.
        /// </summary>
        private void CloseCommandAction()
        {
            CancelPopUpVisible = false;
        }
    }
}
