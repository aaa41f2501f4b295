/*
 * View model for the login screen: the Submit command checks the entered ID and then takes one of
 * two routes. With no password it asks the server whether the user exists, and either reveals the
 * password field for test users or starts interactive sign-in through the platform IAuth service,
 * then GetWWID. With a password it authenticates a test user and fetches an access token. Every
 * successful route ends in UserDataResponseMethod, which copies the profile into CoreAppData,
 * AppData and Preferences. It then settles notification consent, registers the device and
 * navigates onward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using jalvoVan.Core;
using jalvoVan.Services;
using jalvoVan.Models;
using Xamarin.Forms;
using jalvoVan.Views;
using System.Text;
using jalvoVan.Core.Authentication;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.ViewModels;
using jalvoVan.Views.Popups;
using jalvoVan.Core.Resources;
using Xamarin.Essentials;

namespace jalvoVan.ViewModels
{
    /// <summary>
    /// Bound to the login page; its state lives in the properties below and in the shared
    /// CoreAppData, AppData and Preferences stores that later pages read.
    /// </summary>
    public class UserLoginViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Width bound by the view; starts at 220 from its backing field and nothing in this class
        /// changes it.
        /// </summary>
        public float PasswordWidth
        {
            get { return passwordWidth; }
            set
            {
                passwordWidth = value;
                RaisePropertyChanged(nameof(PasswordWidth));
            }
        }

        /// <summary>
        /// Turned on by UserExistsMethod only when the server flags the ID as a test user, so the
        /// next Submit carries a password and takes the test-user route; ClearFormAction turns it
        /// off again.
        /// </summary>
        public bool PasswordField
        {
            get
            {
                return passwordField;
            }
            set
            {
                passwordField = value;
                RaisePropertyChanged(nameof(PasswordField));
            }
        }

        /// <summary>
        /// Starts true and is set false while a sign-in redirect or registration is running; error
        /// paths set it back to true.
        /// </summary>
        public bool SignInButton
        {
            get
            {
                return _SignInButton;
            }
            set
            {
                _SignInButton = value;
                RaisePropertyChanged(nameof(SignInButton));
            }
        }

        /// <summary>
        /// The setter trims, so SubmitButtonAction's space check only finds inner spaces; a null
        /// assignment would throw on Trim, which is why the constructor seeds an empty string.
        /// </summary>
        public string UserId
        {
            get { return _userId; }
            set { _userId = value.Trim(); base.RaisePropertyChanged(nameof(UserId)); }
        }

        /// <summary>
        /// Trimmed on set; SubmitButtonAction treats null or empty as "no password" and takes the
        /// user-exists route.
        /// </summary>
        public string PasswordId
        {
            get { return passwordId; }
            set { passwordId = value.Trim(); RaisePropertyChanged(nameof(PasswordId)); }
        }

        /// <summary>
        /// Status or error text shown to the user, such as redirect messages, the generic try-again
        /// text or the raw SSO error log.
        /// </summary>
        public string SSOText
        {
            get { return _ssoText; }
            set { _ssoText = value; RaisePropertyChanged(nameof(SSOText)); }
        }

        /// <summary>
        /// Eye icon resource name; kept in step with IsPassword by PasswordEyeAction and
        /// ClearFormAction.
        /// </summary>
        public string PasswordImage
        {
            get { return _passwordImage; }
            set { _passwordImage = value; RaisePropertyChanged(nameof(PasswordImage)); }
        }

        /// <summary>
        /// True masks the password entry; starts true and is toggled only while a password is
        /// present.
        /// </summary>
        public bool IsPassword
        {
            get { return _isPassword; }
            set { _isPassword = value; RaisePropertyChanged(nameof(IsPassword)); }
        }

        public ICommand SubmitCommand { get; set; }
        public ICommand PasswordEyeCommand { get; set; }
        public ICommand ClearFormCommand { get; set; }
        #endregion Properties

        #region Variable Declaration
        private string _userId;
        private string _ssoText;
        /// <summary>
        /// Cached consent for this instance: once true, CheckDevice skips re-reading storage and
        /// prompting.
        /// </summary>
        private bool IsNotificationsEnabled;
        private readonly IPageDialogService _dialogService;
        private readonly IMainServices _MainServices;
        private bool passwordField;
        private string passwordId;
        private string _passwordImage;
        private bool _isPassword;
        private bool _SignInButton = true;
        private float passwordWidth = 220;
        #endregion Variable Declaration

        #region Constructor
        /// <summary>
        /// Clears saved essential preferences before anything else, so a new login never starts
        /// from the last session's stored values.
        /// </summary>
        public UserLoginViewModel(INavigationService navigationService, IPageDialogService dialogService, IMainServices mainServices) : base(navigationService)
        {
            try
            {
                CoreAppData.GetInstance.ClearEssentialPreferences();
                _MainServices = mainServices;
                _dialogService = dialogService;
                // Goes through the trimming setter, which gives UserId a non-null value before
                // SubmitButtonAction calls Trim on it.
                UserId = string.Empty;

                PasswordImage = AppResources.EyeOpen;
                IsPassword = true;

                // The async lambda awaits SubmitButtonAction, whose own catch reports failures to
                // analytics.
                SubmitCommand = new Command(async () => await SubmitButtonAction());
                PasswordEyeCommand = new Command(PasswordEyeAction);
                ClearFormCommand = new Command(ClearFormAction);
                // Reset here and set true again only by UserExistsMethod when the server reports a
                // test user.
                Preferences.Set("IsTestUser", false);

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion Constructor

        #region Method
        /// <summary>
        /// Registers the signed-in user with the server using the name, email and managed flag left
        /// in CoreAppData by the authentication call. Success means the response carries a
        /// non-empty Wwid; anything else, including a null response or an exception, opens the
        /// try-again popup, which can call this method again.
        /// </summary>
        private async Task GetWWID()
        {
            try
            {
                // Without internet only the alert is shown; SignInButton is left unchanged on this
                // path.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    SignInButton = false;
                    SSOText = AppResources.RedirectingInfo;
                    IsBusy = true;
                    // IsGuest is always 0 here, and IsManaged is the bool from
                    // AuthentocationProcessMethod converted to 0 or 1.
                    SsoModel ssoModel = new SsoModel()
                    {
                        FirstName = CoreAppData.GivenName,
                        LastName = CoreAppData.FamilyName,
                        EmailID = CoreAppData.EmailId,
                        IsGuest = 0,
                        IsManaged = Convert.ToInt32(CoreAppData.IsManaged),
                        IsIntelNetwork = CoreAppData.IsIntelNetwrok
                    };
                    var ssoResponse = await _MainServices.RegisterUser(ssoModel);
                    bool isLoginSuccess = false;
                    if (ssoResponse != null)
                    {
                        if (!string.IsNullOrEmpty(ssoResponse.UserAuthData.Wwid))
                        {
                            isLoginSuccess = true;
                            IsBusy = false;
                            var fullName = ssoResponse.UserAuthData.FullName;
                            // The same full name goes into three separate stores because other
                            // modules read their own copy.
                            CoreAppData.UserName = fullName;                            
                            ParkAndRide.Helper.UserName = fullName;
                            AppData.UserName = fullName;
                            // Awaited before the flag handling below, so navigation away from the
                            // login page is already requested when the button state is updated.
                            await UserDataResponseMethod(ssoResponse.UserAuthData);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // SignInButton stays disabled unless IsNotify was set elsewhere;
                                // the flag is cleared each time so it affects only one login.
                                if (!CoreAppData.IsNotify)
                                {
                                    SignInButton = false;
                                }
                                CoreAppData.IsNotify = false;
                            });
                        }
                    }
                    if (!isLoginSuccess) await LoginTryAgainMethod();
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                    IsBusy = false;
                }
                
            }
            catch (Exception ex)
            {
                // Restores the button and shows the generic error before offering a retry through
                // the popup.
                IsBusy = false;
                SignInButton = true;
                AnalyticsSingleton.GetInstance.Analyze(ex);
                SSOText = AppResources.ErrorTryAgain;
                await LoginTryAgainMethod();
            }
        }

        /// <summary>
        /// Shows the login-error popup and arranges for a "LoginErrorTryAgain" message from it to
        /// rerun GetWWID.
        /// </summary>
        private async Task LoginTryAgainMethod()
        {
            // Removing any earlier subscription first keeps exactly one handler, so repeated
            // failures do not stack up duplicate retries.
            MessagingCenter.Unsubscribe<LogoutPopUp>(this, "LoginErrorTryAgain");
            MessagingCenter.Subscribe<LogoutPopUp>(this, "LoginErrorTryAgain", async (sender) =>
            {
                // The handler unsubscribes itself before retrying, so one message starts at most
                // one GetWWID call; a new failure subscribes again through this method.
                MessagingCenter.Unsubscribe<LogoutPopUp>(this, "LoginErrorTryAgain");
                await GetWWID();
            });
            LogoutPopUp logoutPopUp = new LogoutPopUp("loginerror","");
            await PopupNavigation.Instance.PushAsync(logoutPopUp);
        }

        /// <summary>
        /// Asks the server whether the typed ID exists and picks the next step. An existing test
        /// user (IsTestUser == 1) gets the password field. Any other existing user, or an unknown
        /// ID that passes IsValidEmailID, goes to unmanaged interactive sign-in. Everything else
        /// gets the login-error popup.
        /// </summary>
        public async Task UserExistsMethod()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    UserExistsModel userExistsModel = new UserExistsModel
                    {
                        EmailId = UserId
                    };
                    var ssoResponse = await _MainServices.UserExistsApi(userExistsModel);
                    IsBusy = false;
                    // Stored before branching, so the test-user flag is available even when the
                    // user does not exist.
                    CoreAppData.testUser = ssoResponse.IsTestUser;
                    // UserExist is compared as the exact string "true"; any other casing or value
                    // counts as not existing.
                    if (ssoResponse.UserExist == "true")
                    {
                        if (ssoResponse.IsTestUser == 1)
                        {
                            // Persists test-user mode so it survives for later screens; the
                            // constructor reset it to false.
                            Preferences.Set("IsTestUser",true);
                            Device.BeginInvokeOnMainThread(() =>
                            {                                
                                PasswordField = true;
                            });
                        }
                        else
                        {
                            // Existing non-test users always go the unmanaged way here; the
                            // managed branch of AuthentocationProcessMethod is not reached from
                            // this method.
                            await AuthentocationProcessMethod(false);
                        }
                    }
                    else if (IsValidEmailID(UserId))
                    {
                        await AuthentocationProcessMethod(false);
                    }
                    else
                    { 
                        LoginError loginError = new LoginError(false);
                        await PopupNavigation.Instance.PushAsync(loginError);
                    }

                    Console.WriteLine(" Fetch auth details"+ssoResponse.UserExist);

                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                SignInButton = true;
                AnalyticsSingleton.GetInstance.Analyze(ex);
                SSOText = AppResources.ErrorTryAgain;
            }
        }
        /// <summary>
        /// Sends the typed ID and password to the test-user endpoint and, when IsValidUser is true,
        /// continues to GetAccessTokenApi. A false result shows LoginError(true), the password
        /// variant of the error popup.
        /// </summary>
        public async Task AuthenticateTestUserApiMethod()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                   
                    // The password is sent as Base64 of its UTF-8 bytes; for example "ab" becomes
                    // "YWI=". This is only an encoding, and the server is expected to decode it.
                    var result = Convert.ToBase64String(Encoding.UTF8.GetBytes(PasswordId));
                    AuthenticateTestUserModel authenticateTestUserModel = new AuthenticateTestUserModel
                    {
                        EmailId = UserId,
                        Password = result
                    };
                    var ssoResponse = await _MainServices.AuthenticateTestUser(authenticateTestUserModel);
                    IsBusy = false;
                    if (ssoResponse.IsValidUser == true)
                    {
                        // EmailId is set here because this route skips the SSO call that would
                        // otherwise fill it, and UserDataResponseMethod later persists it.
                        CoreAppData.EmailId = UserId;
                        await GetAccessTokenApi(ssoResponse);
                    }
                    else
                    {
                        LoginError loginError = new LoginError(true);
                        await PopupNavigation.Instance.PushAsync(loginError);
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                    IsBusy = false;
                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
                SignInButton = true;
                AnalyticsSingleton.GetInstance.Analyze(ex);
                SSOText = AppResources.ErrorTryAgain;
            }
        }
        /// <summary>
        /// Fetches an access token for a validated test user, stores it, then finishes login with
        /// the test-user details. IsBusy is set true on entry and cleared in finally, so every exit
        /// path, including exceptions, clears it.
        /// </summary>
        public async Task GetAccessTokenApi(AuthenticateTestUserModel ssoResponse)
        {
            IsBusy = true;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var success = await _MainServices.GetAccessTokenMethod();

                    if (success != null)
                    {
                        // The display name is built as "LastName FirstName", the same order
                        // OnLogin uses.
                        var fullName = ssoResponse.LastName + " " + ssoResponse.FirstName;
                        CoreAppData.UserName = fullName;
                        ParkAndRide.Helper.UserName = fullName;
                        AppData.UserName = fullName;
                        // The token is written to CoreAppData, GlobalSettings and Preferences,
                        // since each of these stores is read separately.
                        CoreAppData.AccessToken = success.Access_token;
                        GlobalSettings.Instance.AuthAccessToken = success.Access_token;
                        Preferences.Set("AccessAuthToken", success.Access_token);
                        await UserDataResponseMethod(ssoResponse);
                        // Runs after UserDataResponseMethod has returned, so it removes the
                        // "UserID" key that NavigationAfterLogin may have just saved.
                        if (ssoResponse.IsTestUser == 1)
                        {
                            Preferences.Remove("UserID", "");
                        }
                    }
                    else
                    {
                        SSOText = AppResources.ErrorTryAgain;
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                SSOText = AppResources.ErrorTryAgain;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Entry point for the Submit command. A blank ID does nothing, and an ID with an inner
        /// space shows the error popup. A missing password checks whether the user exists; a
        /// present password goes straight to test-user authentication.
        /// </summary>
        public async Task SubmitButtonAction()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // The extra Trim is harmless because the setter already trimmed; an ID made
                    // only of spaces is stored as empty and stops here.
                    if (!string.IsNullOrEmpty(UserId.Trim()))
                    {
                        if (!(UserId.Contains(' ')))
                        {
                            IsBusy = true;
                            if (PasswordId == "" || PasswordId == null)
                            {
                                await UserExistsMethod();
                            }
                            else
                            {
                                await AuthenticateTestUserApiMethod();
                            }
                        }
                        else
                        {
                            LoginError loginError = new LoginError(false);
                            await PopupNavigation.Instance.PushAsync(loginError);
                            
                        }
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Returns true only when the ID has exactly one '@' and the part after it, lowercased,
        /// equals the single domain in the comparison. For example, "a@b@c" has two '@' and fails,
        /// and a name with no '@' fails as well.
        /// </summary>
        private bool IsValidEmailID(string emailID)
        {
            if (emailID.Count(x => x == '@') == 1)
            {
                if (emailID.Split('@')[1].ToLower() == "intel.com")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Runs interactive sign-in through the platform IAuth service; isManaged selects the
        /// managed or unmanaged call and the matching "Managed" preference text. On success it
        /// continues to GetWWID. A failed managed attempt falls back to an unmanaged one. A failed
        /// unmanaged attempt restores the button and either offers a retry when the user cancelled
        /// or shows the error log.
        /// </summary>
        public async Task AuthentocationProcessMethod(bool isManaged)
        {
            try
            {
                SignInButton = false;
                SSOText = AppResources.RedirectingtoLogin;
                IsBusy = true;

                if (isManaged)
                {
                    CoreAppData.IsManaged = true;
                    AuthenticationResult success = await DependencyService.Get<Core.Authentication.IAuth>().AuthenticationCall();
                    // This preference is set to "" again later by UserDataResponseMethod, so the
                    // stored value only lasts until login completes.
                    Preferences.Set("Managed", "-Managed");
                    CoreAppData.ManagedName = "-Managed";
                    if (success != null)
                    {
                        IsBusy = false;
                        await GetWWID();
                    }
                    else
                    {
                        await AuthentocationProcessMethod(false);
                    }

                }
                else
                {
                    CoreAppData.IsManaged = false;
                    AuthenticationResult success = await DependencyService.Get<Core.Authentication.IAuth>().UnManagedAuthenticationCall();
                    Preferences.Set("Managed", "-Unmanaged");
                    CoreAppData.ManagedName = "-Unmanaged";
                    if (success != null)
                    {
                        IsBusy = false;
                        await GetWWID();
                    }
                    else
                    {
                        IsBusy = false;
                        SignInButton = true;
                        // Cancellation is detected by substring match on the SSO error log kept by
                        // AzureAuthentication, not by an exception type.
                        if(AzureAuthentication.GetInstance.SSOErrorLog.Contains("User canceled authentication"))
                        {
                            // The accept button reads "Cancel" and the cancel button reads "Please
                            // try again", so answer is false exactly when the user asked to retry.
                            bool answer = await _dialogService.DisplayAlertAsync("", "User canceled action", "Cancel", "Please try again");
                            SSOText = "";
                            if (!answer)
                                await AuthentocationProcessMethod(false);
                        }
                        else
                        {
                            SSOText = AzureAuthentication.GetInstance.SSOErrorLog;
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Sets the network flag in CoreAppData to 1 when the first three octets of
        /// CoreAppData.IpAddress match an IpRange entry from the server, and to 0 otherwise.
        /// </summary>
        public async Task GetNetworkInfo()
        {
            try
            {
                // Reset first so a failed lookup or an exception leaves the flag at 0 rather than
                // a stale value.
                CoreAppData.IsIntelNetwrok = 0;
                var headerIp = CoreAppData.IpAddress.Split('.');
                string ipStr = "";
                // Joins every part except the last, each followed by a dot: "w.x.y.z" becomes
                // "w.x.y.", which must equal IpRange exactly, trailing dot included.
                for (int i = 0; i < headerIp.Length - 1; i++)
                {
                    StringBuilder ipBuilder = new StringBuilder();
                    ipBuilder.Append(ipStr);
                    ipBuilder.Append(headerIp[i]);
                    ipBuilder.Append(".");
                    ipStr = ipBuilder.ToString();
                }
                var response = await _MainServices.GetSmartNetworkIPDetailsMethod();
                if (response != null)
                {
                    var intelNetwork = new List<GetIntelNetworkInfoDetails>(response.IntelNetworkResponse.IntelNetworkList);
                    for (int i = 0; i < intelNetwork.Count; i++)
                    {
                        if (intelNetwork[i].IpRange == ipStr)
                        {
                            CoreAppData.IsIntelNetwrok = 1;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Loads login data from the service and, if the result is a UserLoginData whose user
        /// exists, finishes login with it. Any other result type is ignored without showing an
        /// error.
        /// </summary>
        public async Task OnLogin()
        {
            try
            {
                var response = await _MainServices.GetData();
                if (response is UserLoginData verifyResponse)
                {
                    if (verifyResponse.UserDetails.UserExist == "true")
                    {
                        IsBusy = false;
                        var fullName = verifyResponse.UserDetails.LastName + " " + verifyResponse.UserDetails.FirstName;
                        CoreAppData.UserName = fullName;
                        ParkAndRide.Helper.UserName = fullName;                        
                        AppData.UserName = fullName;
                        await UserDataResponseMethod(verifyResponse.UserDetails);
                    }
                    else
                    {
                        IsBusy = false;
                        LoginError loginError = new LoginError(false);
                        await PopupNavigation.Instance.PushAsync(loginError);
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Copies the returned profile into AppData, CoreAppData and Preferences, then sets up
        /// notifications and device registration and navigates. The stores must be filled first,
        /// because CheckDevice keys its consent flag by AppData.UserID and the next pages read
        /// these values.
        /// </summary>
        private async Task UserDataResponseMethod(UserLoginDetails data)
        {
            AppData.UserInitials = data.UserInitial;
            AppData.UserImage = data.UserImage;
            var userID = data.Wwid;
            CoreAppData.UserID = userID;
            AppData.UserID = userID;
            Preferences.Set("UserName", AppData.UserName);
            Preferences.Set("UserInitials", data.UserInitial);
            Preferences.Set("UserImage", data.UserImage);
            // Clears whatever AuthentocationProcessMethod stored under "Managed".
            Preferences.Set("Managed", "");
            AppData.ClearanceLevel = 1;
            // Clearance level is fixed at 1 for every login through this view model, in both
            // AppData and the app properties.
            Application.Current.Properties["ClearanceLevel"] = 1;
            CoreAppData.IsTermsAccepted = data.TermsAccepted;
            Preferences.Set("TermsAccepted", CoreAppData.IsTermsAccepted);
            CoreAppData.BuildingId = data.BuildingId;
            CoreAppData.BuildingName = data.BuildingName;
            CoreAppData.TenantId = data.TenantId;
            CoreAppData.TenantName = data.TenantName;
            CoreAppData.CarpoolOfficeLocationId = data.CarpoolOfficeLocationId;
            CoreAppData.CountryId = data.CountryId;
            CoreAppData.CampusId = data.CampusId;
            Preferences.Set("CarpoolOfficeLocationId", CoreAppData.CarpoolOfficeLocationId);
            Preferences.Set("CountryId", CoreAppData.CountryId);
            Preferences.Set("BuildingId", CoreAppData.BuildingId);
            Preferences.Set("BuildingName", CoreAppData.BuildingName);
            Preferences.Set("TenantId", CoreAppData.TenantId);
            Preferences.Set("TenantName", CoreAppData.TenantName);
            Preferences.Set("CampusId", CoreAppData.CampusId);
            Preferences.Set("EmailID", CoreAppData.EmailId);
            CoreAppData.BuildingTimeZone = data.BuildingTimeZone;
            Preferences.Set("BuildingTimeZone", CoreAppData.BuildingTimeZone);
            CoreAppData.CurrencySymbol = data.CurrencySymbol;
            Preferences.Set("CurrencySymbol", CoreAppData.CurrencySymbol);

            if (Device.RuntimePlatform == "Android")
            {
                // Only Android requests FCM setup here; other platforms rely on
                // RegisterDeviceMethod alone.
                DependencyService.Get<IFcmInterface>().CallFCM();
            }

            // Awaited before navigation, so the notification prompt and device registration finish
            // while the login page is still shown.
            await CheckDevice();
            await NavigationAfterLogin(data.IsBuildingset, data.TermsAccepted);
        }

        /// <summary>
        /// Routes on building and terms state. With a building set and terms "YES", the user ID is
        /// saved and the home page opens. With no building set, country selection opens without
        /// saving the ID. With a building set and terms "NO", the ID is saved and a disclaimer
        /// opens. Any other terms value leads to no navigation.
        /// </summary>
        private async Task NavigationAfterLogin(bool buildingSet, string termsAccepted)
        {
            if (buildingSet && termsAccepted == AppResources.YesUpperCase)
            {
                Preferences.Set("UserID", AppData.UserID);
                await NavigationService.NavigateAsync(NavigationData.HomePageFullPath);
            }
            else if (!buildingSet)
            {
                await NavigationService.NavigateAsync(NavigationData.CountryListPageFullPath);
            }
            else if (termsAccepted == AppResources.NoUpperCase)
            {
                Preferences.Set("UserID", AppData.UserID);
                // Only the exact building name "IR4" gets its own disclaimer route; every other
                // name uses the general disclaimer.
                if (CoreAppData.BuildingName == "IR4")
                {
                    await NavigationService.NavigateAsync(NavigationData.DisclaimerPageForIR4);
                }
                else
                {
                    await NavigationService.NavigateAsync(NavigationData.DisclaimerPage);
                }
            }
        }

        /// <summary>
        /// Settles notification consent for the current user, pushes an all-disabled preference
        /// list to the server when consent is off, and then always registers the device.
        /// </summary>
        private async Task CheckDevice()
        {
            var myNotifications = await _MainServices.GetNotificationDetails();
            var preference = new List<NotificationPreference>();
            if (!IsNotificationsEnabled)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    // On iOS consent comes only from the stored preference and the user is never
                    // prompted here; other platforms check a per-user app property and ask through
                    // an alert when it is missing or false.
                    IsNotificationsEnabled = Preferences.Get("iOSEnableNotifications", false);
                }
                else
                {
                    if (Application.Current.Properties.ContainsKey(AppData.UserID + "EnableNotifications"))
                        IsNotificationsEnabled = (bool)Application.Current.Properties[AppData.UserID + "EnableNotifications"];
                    else
                        IsNotificationsEnabled = false;

                    if (!IsNotificationsEnabled)
                    {
                        IsNotificationsEnabled = await App.Current.MainPage.DisplayAlert(AppResources.NotificationsHeader, AppResources.NotificationPromptMessage, AppResources.Allow, AppResources.Deny);

                    }
                }

                // Saved under the user ID key so the next login on this device skips the prompt
                // once the user has allowed notifications.
                Application.Current.Properties[AppData.UserID + "EnableNotifications"] = IsNotificationsEnabled;
            }


            if (!IsNotificationsEnabled)
            {
                // Each server notification is switched off locally and sent back with IsEnable 0
                // under its BuildingMapId; an empty Data list posts an empty preference list.
                foreach (var notification in myNotifications.Data)
                {
                    notification.NotificationModuleStatus = 0;
                    notification.IsNotificationEnabled = false;
                    preference.Add(new NotificationPreference { BuildingMapId = notification.BuildingMapId, IsEnable = 0 });
                }

                var notify = new NotificationPost
                {
                    WWID = AppData.UserID,
                    NotificationPrefList = preference
                };

                await _MainServices.PostNotificationDetails(notify);
            }



            await RegisterDeviceMethod();

        }

        /// <summary>
        /// Registers the device for the current user with the payload built by SmartAppData. A
        /// response message other than the Success text, compared case-insensitively, marks
        /// notifications as off for this user and shows a toast on non-iOS platforms; iOS is left
        /// unchanged.
        /// </summary>
        private async Task RegisterDeviceMethod()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    if (Device.RuntimePlatform == "UWP")
                    {
                        // UWP needs its app registration step completed before the registration
                        // payload is built.
                        await DependencyService.Get<Core.Interfaces.IAppRegistration>().GetAppRegistered();
                    }
                    var userInfoRegModelA = await SmartAppData.Instance.RegisterUserInfoApi(false);
                    var success = await _MainServices.RegisterDevice(userInfoRegModelA);
                    if (success.Message.ToLower() != AppResources.Success.ToLower())
                    {
                        if (Device.RuntimePlatform != "iOS")
                        {
                            Application.Current.Properties[AppData.UserID + "EnableNotifications"] = false;
                        }


                        if (Device.RuntimePlatform != "iOS")
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CoreAppData.GetInstance.InvokeToast(AppResources.CouldntRegisterDevice);
                            });
                        }


                    }

                    IsBusy = false;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Flips between the masked and visible password with the matching eye icon; with an empty
        /// password it does nothing, so the icon cannot go out of step with an empty field.
        /// </summary>
        private void PasswordEyeAction()
        {
            if (!string.IsNullOrEmpty(PasswordId))
            {
                if (IsPassword)
                {
                    IsPassword = false;
                    PasswordImage = AppResources.EyeClose;
                }
                else
                {
                    IsPassword = true;
                    PasswordImage = AppResources.EyeOpen;
                }
            }
        }

        /// <summary>
        /// Returns the form to its starting state: both fields empty, password field hidden and
        /// masked, and the status text cleared.
        /// </summary>
        private void ClearFormAction()
        {
            UserId = string.Empty;
            PasswordId = string.Empty;
            PasswordField = false;
            IsPassword = true;
            PasswordImage = AppResources.EyeOpen;
            SSOText = string.Empty;
        }
        #endregion Method
    }
}
