/*
 * Runs one group or carpool chat screen over PubNub. On navigation it reads the group details from
 * the parameters and builds a channel name from them. It then loads up to 100 past messages,
 * subscribes, listens for new ones, and loads the member list in the background for the expandable
 * members panel. Sent text is published as a dictionary keyed 0 to 4 (text, sender name, sender
 * id, sender's local time, UTC timestamp) and then posted to the backend as a notification.
 * Incoming and past messages are inserted at index 0 of a fresh copy of Messages, so the newest
 * comes first. Failures go to analytics and to the shared PlatformPubnubLog list, which is saved
 * to a file on UWP when the page is left.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Services;
using Prism.Commands;
using Prism.Navigation;
using PubnubApi;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Core.ViewModels
{
    public class GroupChatViewModel : ViewModelBase
    {
        #region VARIABLES

        private readonly ICoreServices _CoreServices;
        /// <summary>
        /// Created in ConfigurePubnub and replaced, after Destroy, on each navigation to the page;
        /// the listener callbacks read it through PubnubClient.
        /// </summary>
        private Pubnub _pubnubClient;
        /// <summary>
        /// Built from GroupID, GroupAdmin and a fixed suffix in ConfigurePubnub; used for publish,
        /// history, subscribe and unsubscribe.
        /// </summary>
        private string _myChannel;
        /// <summary>
        /// Channel group subscribed alongside MyChannel and left again in OnNavigatedFrom; set once
        /// in the constructor.
        /// </summary>
        private readonly string GroupChannel;
        private Queue<MessageModel> _delayedMessagesQueue = new Queue<MessageModel>();
        private string _userId;
        private string _userName;
        private string _title;
        private string _TextToSend;
        /// <summary>
        /// Comes from navigation parameters and may be overwritten by FetchGroupMembers; in carpool
        /// chats it holds the ride id passed to FetchRideMembers and PostNotificationToCarpool.
        /// </summary>
        private int GroupID;
        /// <summary>
        /// User id of the admin; it forms part of the channel name and is compared with member ids
        /// to set the admin flag.
        /// </summary>
        private string GroupAdmin;
        private ObservableCollection<MessageModel> messages = new ObservableCollection<MessageModel>();
        private ObservableCollection<EatingGroupMember> _members = new ObservableCollection<EatingGroupMember>();
        private ObservableCollection<RideParticipantsList> _rideParticipantsModelList = new ObservableCollection<RideParticipantsList>();
        private ICommand sendComamnd;
        private ICommand _messageAppearingCommand;
        private ICommand _messageDisappearingCommand;
        /// <summary>
        /// Whether the members panel is expanded; OMDSubmit toggles it and FetchRideMembers resets
        /// it to collapsed.
        /// </summary>
        private bool Display = false;
        private bool _AreMembersVisible;
        private string _ArrowButtonIcon;
        private bool _IsRestaurantMembersVisible;
        private bool _IsMembersVisible;
        /// <summary>
        /// Height of the members panel: 40 when collapsed, 500 when expanded.
        /// </summary>
        private float _OMDHeight;
        private bool _isCarpool;

        #endregion


        #region PROPERTIES
        /// <summary>
        /// Setters skip the change notification when the value is unchanged; strings are compared
        /// ordinally.
        /// </summary>
        public Pubnub PubnubClient { get { return _pubnubClient; } set { if (object.Equals (_pubnubClient, value)) return; _pubnubClient = value; OnPropertyChanged (); } }
        public string MyChannel { get { return _myChannel; } set { if (string.Equals (_myChannel, value, StringComparison.Ordinal)) return; _myChannel = value; OnPropertyChanged (); } }
        public string UserId { get { return _userId; } set { if (string.Equals (_userId, value, StringComparison.Ordinal)) return; _userId = value; OnPropertyChanged (); } }
        public string UserName { get { return _userName; } set { if (string.Equals (_userName, value, StringComparison.Ordinal)) return; _userName = value; OnPropertyChanged (); } }
        public string PageTitle { get { return _title; } set { if (string.Equals (_title, value, StringComparison.Ordinal)) return; _title = value; OnPropertyChanged (); } }
        public bool AreMembersVisible { get { return _AreMembersVisible; } set { if (_AreMembersVisible == value) { return; } _AreMembersVisible = value; RaisePropertyChanged(); } }
        public string ArrowButtonIcon { get { return _ArrowButtonIcon; } set { if (string.Equals(_ArrowButtonIcon, value, StringComparison.Ordinal)) return; _ArrowButtonIcon = value; RaisePropertyChanged(); } }
        public bool IsRestaurantMembersVisible { get { return _IsRestaurantMembersVisible; } set { if (_IsRestaurantMembersVisible == value) { return; } _IsRestaurantMembersVisible = value; RaisePropertyChanged(); } }
        public bool IsMembersVisible { get { return _IsMembersVisible; } set { if (_IsMembersVisible == value) { return; } _IsMembersVisible = value; RaisePropertyChanged(); } }
        public float OMDHeight { get { return _OMDHeight; } set { if (_OMDHeight == value) { return; } _OMDHeight = value; RaisePropertyChanged(); } }
        public bool IsCarpool { get { return _isCarpool; } set { if (_isCarpool == value) { return; } _isCarpool = value; RaisePropertyChanged(); } }
        public string TextToSend { get { return _TextToSend; } set { if (string.Equals (_TextToSend, value, StringComparison.Ordinal)) return; _TextToSend = value; OnPropertyChanged (); } }
        public Queue<MessageModel> DelayedMessages { get { return _delayedMessagesQueue; } set { if (object.Equals (_delayedMessagesQueue, value)) return; _delayedMessagesQueue = value; OnPropertyChanged (); } }
        /// <summary>
        /// Backing property for Messages; it raises change for both names, so bindings to Messages
        /// update whichever setter runs.
        /// </summary>
        private ObservableCollection<MessageModel> _messages { get { return messages; } set { if ( object.Equals (messages, value)) return; messages = value; OnPropertyChanged (nameof(Messages)); OnPropertyChanged (); } }
        /// <summary>
        /// Handlers replace this collection rather than editing it, so each new message raises one
        /// property change for the whole list.
        /// </summary>
        public ObservableCollection<MessageModel> Messages { get { return _messages; } set { if ( object.Equals (Messages, value)) return; _messages = value; RaisePropertyChanged(); } }
        public ObservableCollection<EatingGroupMember> GroupMembers { get { return _members; } set { if ( object.Equals (_members, value)) return; _members = value; RaisePropertyChanged ("GroupMembers"); } }
        public ObservableCollection<RideParticipantsList> RideParticipants { get { return _rideParticipantsModelList; } set { if ( object.Equals (_rideParticipantsModelList, value)) return; _rideParticipantsModelList = value; RaisePropertyChanged ("RideParticipants"); } }
        public ICommand OnSendCommand { get { return sendComamnd; } set { if ( object.Equals (sendComamnd, value)) return; sendComamnd = value; RaisePropertyChanged ("OnSendCommand"); } }
        public ICommand MessageAppearingCommand { get { return _messageAppearingCommand; } set { if ( object.Equals (_messageAppearingCommand, value)) return; _messageAppearingCommand = value; RaisePropertyChanged ("MessageAppearingCommand"); } }
        public ICommand MessageDisappearingCommand { get { return _messageDisappearingCommand; } set { if ( object.Equals(_messageDisappearingCommand, value)) return; _messageDisappearingCommand = value; RaisePropertyChanged ("MessageDisappearingCommand"); } }
        /// <summary>
        /// Each get wraps OMDSubmit in a new DelegateCommand; the command itself holds no state.
        /// </summary>
        public DelegateCommand OMDSubmitCommand
        {
            get
            {
                return new DelegateCommand(OMDSubmit);
            }
        }
        #endregion


        /// <summary>
        /// Starts with the members panel collapsed (down arrow, height 40) and an empty text box,
        /// so OnSendAction can Trim TextToSend before anything is typed.
        /// </summary>
        public GroupChatViewModel(INavigationService navigationService, ICoreServices coreServices)
                        : base(navigationService)
        {
            GroupChannel = "IntelSmartBuildingChannel";
            _CoreServices = coreServices;
            ArrowButtonIcon = "arrowDown_icon.png";
            AreMembersVisible = false;
            Display = false;
            TextToSend = string.Empty;
            OMDHeight = 40;
            // Sending messages is performed via a Command, next we define the SendCommand
            OnSendCommand = new Command(async () =>
            {
                await OnSendAction();
            });

        }


        /// <summary>
        /// Toggles the members panel, flipping the icon, visibility, Display and height together so
        /// they stay in step.
        /// </summary>
        private void OMDSubmit()
        {
            if (Display)
            {
                ArrowButtonIcon = "arrowDown_icon.png";
                AreMembersVisible = false;
                Display = false;
                OMDHeight = 40;

            }
            else
            {
                ArrowButtonIcon = "uparrow_Icon.png";
                AreMembersVisible = true;
                Display = true;
                OMDHeight = 500;

            }
        }

        /// <summary>
        /// On finalization, unsubscribes from MyChannel if a client was ever created; the channel
        /// group is left only in OnNavigatedFrom.
        /// </summary>
        ~GroupChatViewModel()
        {
            PubnubClient?.Unsubscribe<string>()
                                .Channels(new string[]{
                        MyChannel
                    })
                                .Execute();
        }

        /// <summary>
        /// Publishes the trimmed text, clears the input, then posts a backend notification chosen
        /// by IsCarpool; blank or whitespace-only text does nothing.
        /// </summary>
        public async Task OnSendAction()
        {
            try
            {
                var dictionary = new Dictionary<int, object>();
                string text = TextToSend.Trim();
                if (!string.IsNullOrEmpty(text))
                {
                    // Receivers read fields back by these integer keys (history returns them as
                    // the strings "0" to "4"), so keys and meanings must match SetupListener and
                    // GetHistoricMessages.
                    dictionary[0] = text;
                    dictionary[1] = UserName;
                    dictionary[2] = UserId;
                    // Key 3 is the sender's local time, used by receivers as a fallback; a leading
                    // zero is stripped and the text upper-cased, so "09:05:12 pm" would become
                    // "9:05:12 PM".
                    dictionary[3] = (GetDateTime().ToString(DateFormats.TimeStringFormatWithSeconds)).TrimStart('0').ToUpper();
                    // Key 4 is the UTC time that each receiver converts into its own local time.
                    dictionary[4] = DateTime.UtcNow.ToString(DateFormats.FullDateString);
                    PubnubClient.Publish()
                        .Message(dictionary)
                        .Channel(MyChannel)
                        .Execute(new PNPublishResultExt((publishResult, publishStatus) =>
                        {
                            if (!publishStatus.Error)
                            {
                                Console.WriteLine(AppResources.PublishSuccessText);
                            }
                            else
                            {
                                PlatformPubnubLog.MyPubnubLog.Add("PUBLISH FAILED PUBLISH FAILED PUBLISH FAILED");
                                PlatformPubnubLog.MyPubnubLog.Add(publishStatus.ErrorData.Information);
                                PlatformPubnubLog.MyPubnubLog.Add(publishResult.ToString());
                                Console.WriteLine(AppResources.PublishFailedText);
                            }
                        }));
                    TextToSend = string.Empty;
                    if (IsCarpool)
                    {
                        // Reads the trimmed text from dictionary[0] because TextToSend has just
                        // been cleared.
                        await PostNotificationToCarpool((string)dictionary[0]);
                    }
                    else
                    {
                        await PostNotificationToGroup((string)dictionary[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Sends the group id, page title, message and app-wide user id to the backend for member
        /// notifications; failures are only reported to analytics.
        /// </summary>
        public async Task PostNotificationToGroup(string message)
        {
            try
            {
                MessageNotifier notifier = new MessageNotifier
                {
                    GroupId = GroupID,
                    GroupName = PageTitle,
                    SendingMessage = message,
                    SenderWWID = CoreAppData.UserID
                };
                await _CoreServices.PostChatNotification(notifier);
            }
            catch(Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Carpool variant: GroupID is sent as the ride ID, together with the trimmed sender id.
        /// </summary>
        public async Task PostNotificationToCarpool(string message)
        {
            try
            {
                RideChatModel notifier = new RideChatModel
                {
                    ID = GroupID,
                    WWID = UserId,
                    Message = message,

                };
                await _CoreServices.PostNotificationForRideChat(notifier);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }


        /// <summary>
        /// Loads ride participants for the carpool members list after hiding both member sections
        /// and collapsing the panel. With no internet it shows an alert instead; an empty result
        /// leaves RideParticipants as it was.
        /// </summary>
        public async Task FetchRideMembers(int driveID)
        {
            IsRestaurantMembersVisible = false;
            IsMembersVisible = false;
            AreMembersVisible = false;
            Display = false;
            ArrowButtonIcon = "arrowDown_icon.png";
            IsBusy = true;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var rideParticipantsModel = new RideParticipantsModel
                    {
                        ID = driveID
                    };
                    RideParticipantsModel response = await _CoreServices.PostRideParticipantsForChat(rideParticipantsModel);
                    if (response.Data.Count > 0)
                    {
                        ObservableCollection<RideParticipantsList> tempList = new ObservableCollection<RideParticipantsList>();
                        foreach (var item in response.Data)
                        {
                            String AdminString = String.Empty;
                            // Only participants with RideAsDriver equal to 1 get the driver label;
                            // all others get an empty string.
                            if (item.RideAsDriver == 1)
                            {
                                AdminString = AppResources.DriverLabel;
                            }

                            var ride = new RideParticipantsList
                            {
                                UserImage = item.UserImage,
                                Name = item.Name,
                                DriverRideId = item.DriverRideId,
                                DriverRideStatus = item.DriverRideStatus,
                                passengerRideId = item.passengerRideId,
                                RideAsDriver = item.RideAsDriver,
                                PassengerRideStatus = item.PassengerRideStatus,
                                WWID = item.WWID,
                                AdminFlag = AdminString
                            };
                            tempList.Add(ride);
                        }
                        // Assigning a new collection raises one RideParticipants change for the
                        // whole list.
                        RideParticipants = new ObservableCollection<RideParticipantsList>(tempList);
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
            }
            finally
            {
                // Clears IsBusy on success, on failure and on the no-network path.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the group name, id, admin and members from the backend, using only the first entry
        /// of Data. The service call sits outside the try, so the catch covers only the mapping. A
        /// null response or empty Data just clears IsBusy.
        /// </summary>
        public async Task FetchGroupMembers(int groupId)
        {
            IsBusy = true;
            var response = await _CoreServices.GetGroupDetails(groupId);
            if (response == null || response.Response.Data.Count < 1)
            {
                IsBusy = false;
                return;
            }
            try
            {
                // These overwrite the navigation values, but they run after ConfigurePubnub, so
                // the channel already built keeps the old values.
                PageTitle = response.Response.Data[0].GroupName;
                GroupID = response.Response.Data[0].GroupId;
                GroupAdmin = response.Response.Data[0].GroupAdmin;
                foreach (var item in response.Response.Data[0].MemberList)
                {
                    // Members whose WWID equals GroupAdmin get the admin text; all others get an
                    // empty flag.
                    item.AdminFlag = (item.WWID == GroupAdmin) ? AppResources.AdminFlagText : "";
                }
                GroupMembers = new ObservableCollection<EatingGroupMember>(response.Response.Data[0].MemberList);

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                PlatformPubnubLog.MyPubnubLog.Add("Group Members Fetch Failed");
                PlatformPubnubLog.MyPubnubLog.Add($"GroupId: {groupId}");
                PlatformPubnubLog.MyPubnubLog.Add(ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds and starts the PubNub client for this chat; GroupID, GroupAdmin and IsCarpool
        /// must be set first because they form the channel name.
        /// </summary>
        private void ConfigurePubnub()
        {

            UserId = CoreAppData.UserID.Trim();
            UserName = CoreAppData.UserName.Trim();
            if (IsCarpool)
            {
                // Carpool and group chats use different fixed suffixes, so the same id and admin
                // give two separate channels; for example, GroupID 12 and admin "ab" give a name
                // starting "12ab".
                MyChannel = GroupID.ToString() + GroupAdmin + "D9051B41BFCA92C99C7FB4C9344DE";
            }
            else
            {
                MyChannel = GroupID.ToString() + GroupAdmin + "D9051B41BFCA92C99C4F5AA82DC017FB4C9344DE";
            }
            PNConfiguration pNConfiguration = new PNConfiguration();
            pNConfiguration.SubscribeKey = GlobalSettings.Instance.PubnubSubscribeKey;
            pNConfiguration.PublishKey = GlobalSettings.Instance.PubnubPublishKey;
            pNConfiguration.LogVerbosity = PNLogVerbosity.BODY;
            // The trimmed user id identifies this client to PubNub; Secure makes the SDK connect
            // over TLS.
            pNConfiguration.Uuid = UserId;
            pNConfiguration.Origin = GlobalSettings.Instance.PubnubOriginURL;
            pNConfiguration.Secure = true;
            pNConfiguration.ReconnectionPolicy= PNReconnectionPolicy.LINEAR;
            // Any earlier client is destroyed first, so navigating here again does not leave a
            // second connection.
            PubnubClient?.Destroy();
            PubnubClient = new Pubnub(pNConfiguration);
            // History is requested before subscribing and adding the listener; both callbacks copy
            // the current Messages when they run and insert at the front.
            GetHistoricMessages(PubnubClient);
            SubscribeToChannel(PubnubClient);
            SetupListener(PubnubClient);

        }

        /// <summary>
        /// Only the message callback does work; presence and status events are received and
        /// ignored.
        /// </summary>
        private void SetupListener(Pubnub pubnub)
        {
            pubnub.AddListener(new SubscribeCallbackExt((pubnubObj, messageResult) =>
            {
                try
                {
                    if (messageResult != null)
                    {
                        string jsonData = messageResult.Message.ToString();
                        // Live messages are deserialized with integer keys to match what
                        // OnSendAction publishes; keys 0 to 3 are required and key 4 is optional.
                        var data = PubnubClient.JsonPluggableLibrary.DeserializeToObject<Dictionary<int, object>>(jsonData);
                        var list = new ObservableCollection<MessageModel>(this.Messages);
                        // Starts from the sender's time text, replaced below when key 4 parses
                        // with the FullDateString format.
                        string receivedTime = (string)data[3];
                        if (data.ContainsKey(4)) 
                        {
                            if (DateTime.TryParseExact((string)data[4], DateFormats.FullDateString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime originalUtcDateTime))
                            {

                                // Rebuilt from the parsed parts as DateTimeKind.Utc, dropping
                                // fractional seconds, then converted to the device's zone and
                                // formatted like key 3.
                                DateTime utcDateTime = new DateTime(originalUtcDateTime.Year, originalUtcDateTime.Month, originalUtcDateTime.Day, originalUtcDateTime.Hour, originalUtcDateTime.Minute, originalUtcDateTime.Second, DateTimeKind.Utc);
                                TimeZoneInfo deviceTimeZone = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Local.Id);
                                receivedTime = TimeZoneInfo.ConvertTimeFromUtc(utcDateTime, deviceTimeZone).ToString(DateFormats.TimeStringFormatWithSeconds).TrimStart('0').ToUpper();
                            }
                        }
                        
                        // The new message goes to index 0 of the copy, so the newest is shown
                        // first.
                        list.Insert(0, new MessageModel
                        {
                            Text = (string)data[0],
                            User = (string)data[1],
                            WWID = (string)data[2],
                            Time = receivedTime,
                            Status = StatusResult.NULL
                        });
                        Messages = new ObservableCollection<MessageModel>(list);
                    }
                }
                catch(Exception ex)
                {
                    // A missing key or wrong type lands here; the message is dropped and the error
                    // goes to the shared log and analytics.
                    PlatformPubnubLog.MyPubnubLog.Add("LISTNER FAILED LISTNER FAILED LISTNER FAILED");
                    PlatformPubnubLog.MyPubnubLog.Add(ex.Message);
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }

            }, (pubnubObj, presencResult) =>
            {

            }, (pubnubObj, statusResult) =>
            {
                
            }));
        }

        /// <summary>
        /// Fetches up to 100 past messages for MyChannel and adds them to the front of Messages;
        /// IsBusy is cleared only inside the callback.
        /// </summary>
        private void GetHistoricMessages(Pubnub pubnub)
        {
            IsBusy = true;
            try
            {
                pubnub.History()
                        .Channel(MyChannel) // where to fetch history from
                        .Count(100) // how many items to fetch
                        .Reverse(false)
                        .Execute(new PNHistoryResultExt((result, status) => {
                            // Copying first keeps any messages already shown.
                            ObservableCollection<MessageModel> data = new ObservableCollection<MessageModel>(Messages);
                            if (result != null && result.Messages != null && result.Messages.Count > 0)
                            {
                                foreach (var singleEntry in result.Messages)
                                {
                                    object someList = singleEntry.Entry;
                                    // Only entries deserialized as string-keyed dictionaries are
                                    // used; any other entry is skipped.
                                    if (someList.GetType() == typeof(Dictionary<string, Object>))
                                    {
                                        Dictionary<string, Object> someData = (Dictionary<string, Object>)someList;
                                        var message = (string)someData["0"];
                                            var User = (string)someData["1"];
                                        var WWID = (string)someData["2"];
                                        var  oldTime = (string)someData["3"];
                                        if (someData.ContainsKey("4")) {
                                            if (DateTime.TryParseExact((string)someData["4"], DateFormats.FullDateString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime originalUtcDateTime))
                                            {

                                                DateTime utcDateTime = new DateTime(originalUtcDateTime.Year, originalUtcDateTime.Month, originalUtcDateTime.Day, originalUtcDateTime.Hour, originalUtcDateTime.Minute, originalUtcDateTime.Second, DateTimeKind.Utc);
                                                TimeZoneInfo deviceTimeZone = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Local.Id);
                                                oldTime = TimeZoneInfo.ConvertTimeFromUtc(utcDateTime, deviceTimeZone).ToString(DateFormats.TimeStringFormatWithSeconds).TrimStart('0').ToUpper();
                                            }
                                        }
                                        // Each entry is inserted at index 0, so the last entry
                                        // PubNub returns ends up first.
                                        data.Insert(0, new MessageModel
                                        {
                                            Text = message,
                                            User = User,
                                            WWID = WWID,
                                            Time = oldTime,
                                            Status = StatusResult.NULL
                                        });
                                    }
                                }
                            }
                            Messages = new ObservableCollection<MessageModel>(data);
                            IsBusy = false;
                        }));
            }
            catch (Exception ex)
            {
                PlatformPubnubLog.MyPubnubLog.Add("HISTORY FAILED HISTORY FAILED HISTORY FAILED");
                PlatformPubnubLog.MyPubnubLog.Add(ex.Message);
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        /// <summary>
        /// Subscribes to this chat's channel and the fixed channel group with presence; messages
        /// arrive through the listener added in SetupListener.
        /// </summary>
        private void SubscribeToChannel(Pubnub pubnub)
        {
            pubnub.Subscribe<string>()
                .Channels(new[]
                {
                    MyChannel
                })
                .ChannelGroups(new[]
                {
                    GroupChannel
                })
                .WithPresence()
                .Execute();
        }

        /// <summary>
        /// Current time in the device's local zone, found by looking up the local zone id.
        /// </summary>
        public DateTime GetDateTime()
        {
            TimeZoneInfo deviceTimeZone = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneInfo.Local.Id);
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, deviceTimeZone);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // On UWP, the shared log list is written to a text file through the platform
            // IFileHelper before leaving.
            if (Device.RuntimePlatform == "UWP")
            {
                DependencyService.Get<IFileHelper>().LogFile(PlatformPubnubLog.MyPubnubLog, "IntelPubnubLog.txt");
            }
            // Uses the fields directly, so ConfigurePubnub must have run; leaves both the channel
            // and the channel group.
            _pubnubClient.Unsubscribe<string>()
                .Channels(new[] { _myChannel })
                .ChannelGroups(new[] { GroupChannel })
                .Execute();
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // Parameters are applied in order, so Main_Group_Name overrides Group_Name, and
            // IsCarpoolChat replaces either with the carpool title.
            if (parameters.ContainsKey("Group_Name"))
            {
                string gName = (string)parameters["Group_Name"];
                PageTitle = gName;
            }
            if (parameters.ContainsKey("Main_Group_Name"))
            {
                string gName = (string)parameters["Main_Group_Name"];
                PageTitle = gName;
            }
            if (parameters.ContainsKey("Group_ID"))
            {
                GroupID = (int)parameters["Group_ID"];
            }
            if (parameters.ContainsKey("Group_Admin"))
            {
                GroupAdmin = (string)parameters["Group_Admin"];
            }
            if (parameters.ContainsKey("IsRestaurant"))
            {
                // IsRestaurant picks which of the two member sections is shown and is also stored
                // in CoreAppData.RunDashFromBehind.
                IsRestaurantMembersVisible = (bool)parameters["IsRestaurant"];
                IsMembersVisible = !(bool)parameters["IsRestaurant"];
                CoreAppData.RunDashFromBehind = (bool)parameters["IsRestaurant"];
            }
            if (parameters.ContainsKey("IsCarpoolChat"))
            {
                IsCarpool = (bool)parameters["IsCarpoolChat"];
                PageTitle = AppResources.CarpoolChatTitle;
            }
            // PubNub is configured from the navigation values before any members are loaded.
            ConfigurePubnub();
            if (IsCarpool)
            {
                // Members load on a background task that is not awaited; for carpool chats GroupID
                // is passed as the drive id.
                _ = Task.Run(async () => { await FetchRideMembers(GroupID); });
            }
            else
            {
                _ = Task.Run(async () => { await FetchGroupMembers(GroupID); });
            }
        }


    }
}
