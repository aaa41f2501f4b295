/*
 * Backs a paged list of the user's previous appointments. The constructor and the refresh command
 * start GetAppointmentsList. It shows five shimmer rows, fetches ten rows using the page counter
 * as the offset, and replaces both bound collections with fresh ones. ItemAppearingCommand then
 * appends later pages through GetNextPageData. PageIndex is shared by the first load, the refresh
 * and paging, and it rises only when a call returns rows. Rebooking copies the tapped appointment
 * into AppData before navigating. Feedback is a round trip: PostFeedbackAction stores
 * SelectedAppointment, and OnNavigatedTo posts the returned message for it.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Services.ViewModels.AppointmentTabs
{
    public class PreviousAppointmentsViewModel : ViewModelBase
    {
        private readonly IServicesListService _servicesListService;
        /// <summary>
        /// Set by PostFeedbackAction and ShowRepeatAction; OnNavigatedTo reads it to post the
        /// returned comment, so it must be set before the feedback page comes back.
        /// </summary>
        Appointment SelectedAppointment;
        /// <summary>
        /// Offset sent with the next request; starts at 0, rises by one after each call that
        /// returns rows, and is reset to 0 by RefreshDataForPrevious.
        /// </summary>
        int PageIndex;
        /// <summary>
        /// Gate for ShowRepeatAction: the first tap clears it so further taps don't navigate again,
        /// and OnNavigatedTo sets it again when the page is shown.
        /// </summary>
        bool _isRepeat;

        private ObservableCollection<Appointment> previousAppointmentsList;
        public ObservableCollection<Appointment> PreviousAppointmentsList
        {
            get
            {
                return previousAppointmentsList;
            }
            set
            {
                // Raises the change only for a different instance; every new collection assigned
                // here also clears IsBusy, so a finished load ends the busy state.
                if (previousAppointmentsList != value)
                {
                    SetProperty(ref previousAppointmentsList, value);
                    IsBusy = false; //to end loading previous list
                }
            }
        }

        private ObservableCollection<Appointment> previousList;
        /// <summary>
        /// PreviousList is the copy that GetNextPageData extends and that ItemAppearingCommand
        /// checks for emptiness; it is reassigned together with PreviousAppointmentsList after each
        /// load.
        /// </summary>
        public ObservableCollection<Appointment> PreviousList
        {
            get
            {
                return previousList;
            }
            set
            {
                if (previousList != value)
                {
                    SetProperty(ref previousList, value);
                    IsBusy = false; //to end loading previous list
                }
            }
        }

        bool noAppointmentsText;
        public bool NoAppointmentsText
        {
            get { return noAppointmentsText; }
            set
            {
                noAppointmentsText = value;
                RaisePropertyChanged(nameof(NoAppointmentsText));
            }
        }

        private bool isRefreshingPreviousList;
        public bool IsRefreshingPreviousList
        {
            get
            {
                return isRefreshingPreviousList;
            }
            set
            {
                SetProperty(ref isRefreshingPreviousList, value);
            }
        }

        public ICommand ShowRepeatCommand { get; private set; }
        public ICommand RefreshCommandPreviousAppointmentsList { get; private set; }

        string likesImage;
        public string LikesImage
        {
            get { return likesImage; }
            set
            {
                likesImage = value;
                RaisePropertyChanged(nameof(LikesImage));
            }
        }

        string isGiveFeedbackImage;
        public string IsGiveFeedbackImage
        {
            get { return isGiveFeedbackImage; }
            set
            {
                isGiveFeedbackImage = value;
                RaisePropertyChanged(nameof(IsGiveFeedbackImage));
            }
        }

        private string feedbackMessage;
        public string FeedbackMessage
        {
            get { return feedbackMessage; }
            set
            {
                SetProperty(ref feedbackMessage, value);
            }
        }

        public ICommand LikeCommand { get; private set; }
        public ICommand PostFeedbackCommand { get; private set; }
        public ICommand ItemAppearingCommand { get; private set; }

        public PreviousAppointmentsViewModel(INavigationService navigationService,
            IPageDialogService dialogService,
            IServicesListService servicesListService)
            : base(navigationService)
        {
            try
            {
                _servicesListService = servicesListService;
                PageIndex = 0;
                NoAppointmentsText = false;

                LikeCommand = new Command<object>(async (x) =>
                {
                    await LikeAction(x);
                });

                PostFeedbackCommand = new Command<object>(async (x) =>
                {
                    await PostFeedbackAction(x);
                });

                ShowRepeatCommand = new Command<object>(async (x) =>
                {
                    await ShowRepeatAction(x);
                });

                // Both start as one shared empty instance, so the paging guard sees zero items and
                // stays off until the first page produces rows.
                PreviousAppointmentsList = PreviousList = new ObservableCollection<Appointment>();
                ItemAppearingCommand = new Command(async () =>
                {
                    // Skips while a page request is running (IsInfiniteLoad, cleared in
                    // GetNextPageData's finally) or before any rows have loaded.
                    if (IsInfiniteLoad || PreviousList.Count == 0)
                        return;
                    IsInfiniteLoad = true;
                    await GetNextPageData();

                });
                _isRepeat = true;
                RefreshCommandPreviousAppointmentsList = new Command(() => RefreshDataForPrevious());
                // Starts the first load without awaiting it; the part before its first await,
                // including the placeholder rows, runs synchronously here, and its errors are
                // handled inside GetAppointmentsList.
                Task.WhenAll(GetAppointmentsList(PageIndex));
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        public async Task GetAppointmentsList(int page)
        {
            // Shimmer rows go in before the connectivity check, so in the offline branch they are
            // left in place after the alert.
            LoadPlaceHolderData();
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    await PreviousAppointmentsListData(page);
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any failure while fetching or mapping swaps in an empty list and turns on the
                // empty-state flag.
                AnalyticsSingleton.GetInstance.Analyze(ex);
                PreviousAppointmentsList = new ObservableCollection<Appointment>();
                NoAppointmentsText = true;
            }
            finally
            {
                // Ends the pull-to-refresh indicator on every path, including the offline return.
                IsRefreshingPreviousList = false;
            }
        }

        async Task PreviousAppointmentsListData(int page)
        {
            // previousList is a separate instance from the placeholder list here, so clearing it
            // leaves the shimmer rows visible until PreviousAppointmentsList.Clear runs after the
            // response.
            previousList.Clear();
            // limit is fixed at 10 and offset is the raw page counter: page 0 sends offset=0, and
            // page 1 sends offset=1.
            AppointmentsList appointmentsList = await _servicesListService.GetAppointmentsAsync("wwid=" + AppData.UserID + "&appointType=previous&limit=10&offset=" + page.ToString(), "");
            PreviousAppointmentsList.Clear();
            // A null or empty result turns on the empty-state flag and leaves PageIndex unchanged,
            // so the next request reuses the same offset.
            if (appointmentsList.PreviousAppList == null || appointmentsList.PreviousAppList.Count == 0)
            {
                NoAppointmentsText = true;
                return;
            }
            ObservableCollection<Appointment> appData = new ObservableCollection<Appointment>(appointmentsList.PreviousAppList);
            NoAppointmentsText = false;
            PageIndex++;
            foreach (Appointment appointment in appData)
            {
                CheckParams(appointment);
            }

            // Two separate collections with the same appointments are assigned; each setter raises
            // the change and clears IsBusy.
            PreviousAppointmentsList = new ObservableCollection<Appointment>(appData);
            PreviousList = new ObservableCollection<Appointment>(appData);
        }

        public async Task GetNextPageData()
        {
            try
            {
                // Requests at the current PageIndex and copies the rows already shown so new ones
                // are appended; for example, 10 shown plus 10 returned gives 20, and PageIndex
                // moves from 1 to 2.
                AppointmentsList appointmentsList = await _servicesListService.GetAppointmentsAsync("wwid=" + AppData.UserID + "&appointType=previous&limit=10&offset=" + PageIndex.ToString(), "");
                ObservableCollection<Appointment> LocalData = new ObservableCollection<Appointment>(PreviousList);

                // An empty page leaves the lists and PageIndex untouched; a null list throws here
                // and is only logged by the catch.
                if (appointmentsList.PreviousAppList.Count > 0)
                {
                    PageIndex++;
                    foreach (Appointment appointment in appointmentsList.PreviousAppList)
                    {
                        CheckParams(appointment);
                        LocalData.Add(appointment);
                    }

                    PreviousAppointmentsList = new ObservableCollection<Appointment>(LocalData);
                    PreviousList = new ObservableCollection<Appointment>(LocalData);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // Releases the paging guard on every path so the next appearing item can fetch
                // again.
                IsInfiniteLoad = false;
            }
        }

        //Also can be utilised in RejectedApps
        private void CheckParams(Appointment appointment)
        {
            // Time-slot, ticket and open-event types, and the daily-schedule service, hide price
            // and category and blank the duration; every other row shows both. This runs before
            // the rows are assigned, so the view gets the final flags.
            if (appointment.EventTypeId == AppData.TimeSlots || appointment.EventTypeId == AppData.Ticket || appointment.EventTypeId == AppData.OpenEvent || appointment.ServiceTypeId == AppData.DailySchedule)
            {
                appointment.IsPriceVisible = false;
                appointment.CategoryVisibility = false;
                appointment.AppointmentDuration = "";
            }
            else
            {
                appointment.IsPriceVisible = true;
                appointment.CategoryVisibility = true;
            }
        }
        async Task ShowRepeatAction(object sender)
        {
            if (!_isRepeat)
                return;
            _isRepeat = false;
            SelectedAppointment = sender as Appointment;
            // AppointmentDate must hold a date and a time separated by a space, with the time as
            // hour:minute and a two-digit hour; other shapes throw during the splitting or
            // parsing.
            string[] dateTime = SelectedAppointment.AppointmentDate.Split(' ');
            string[] time = dateTime[1].Split(':');
            string t = (time[0] + ":" + time[1]);
            int i = int.Parse(t.Substring(0, 2));

            // Converts to 12-hour text: "00:15" becomes "12:15" plus the AM text, "09:05" stays
            // "09:05" plus AM, "12:00" keeps 12 with PM, and "14:30" becomes "2:30" plus PM.
            if (i < 12)
            {
                t = (i == 0 ? t.Remove(0, 2).Insert(0, "12") : t) + AppResources.AntiMeridiem;
            }
            else
            {
                t = t.Remove(0, 2).Insert(0, (i > 12 ? i - 12 : i).ToString()) + AppResources.PostMeridiem;
            }
            // Copies the chosen appointment into shared AppData before navigating; OfferDuration
            // is blank for rows whose duration CheckParams cleared.
            AppData.OfferName = SelectedAppointment.OfferName;
            AppData.OfferDesc = SelectedAppointment.OfferDesc;
            AppData.OfferDuration = SelectedAppointment.AppointmentDuration;
            AppData.OfferPrice = SelectedAppointment.ActualPrice;
            AppData.OfferID = SelectedAppointment.OfferId;
            AppData.SlotTime = t;
            AppData.SlotNumber = Convert.ToString(SelectedAppointment.SlotNumber);
            AppData.SlotDate = dateTime[0];
            AppData.IsBookAPpointment = true;
            AppData.IsReBookAPpointment = true; // To know whether to give rebook param as it has conflict with edit appointment
            AppData.SelectedFeedbackMessageDesc = SelectedAppointment.PersonalNote;
            AppData.ReBookAppointmentData = SelectedAppointment;
            // Both ids join the vendor and service with an underscore; for example, vendor 7 and
            // service 3 give "7_3".
            AppData.VendorServiceId = SelectedAppointment.VendorId + "_" + SelectedAppointment.ServiceId;
            AppData.EditAppVendorServiceId = SelectedAppointment.VendorId + "_" + SelectedAppointment.ServiceId;
            AppData.ServiceSubCategoryId = SelectedAppointment.CategoryId.ToString();
            await NavigationService.NavigateAsync(NavigationData.DateAndTimeSlotPage);
        }

        public void RefreshDataForPrevious()
        {
            try
            {
                NoAppointmentsText = false;
                // Resets paging to offset 0 and empties both lists before starting a fresh,
                // unawaited load.
                PageIndex = 0;
                PreviousAppointmentsList = new ObservableCollection<Appointment>();
                PreviousList = new ObservableCollection<Appointment>();
                Task.WhenAll(GetAppointmentsList(PageIndex));
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        public async Task LikeAction(object sender)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    Button tappedButton = (Button)sender;
                    // Only a grey icon triggers the post, so a like is sent once per button state.
                    // The sender must be a Button with a file image, or the cast throws and the
                    // catch only logs it. ClassId carries the appointment id.
                    if ((((FileImageSource)tappedButton.ImageSource).File) == "like_filled_grey.png")
                    {
                        LikesImage = "like_filled_blue.png";
                        tappedButton.ImageSource = "like_filled_blue.png";

                        PostFeedbackLike postLike = new PostFeedbackLike
                        {
                            FeedbackType = AppResources.CS_Text,
                            FeedbackPostAppointmentId = tappedButton.ClassId,
                            FeedbackPostLiked = "1", //1=true,0=false
                            Wwid = AppData.UserID
                        };
                        await _servicesListService.PostFeedbackLikeAsync(postLike, string.Empty);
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
        }

        public async Task PostFeedbackAction(object sender)
        {
            // Stored so that OnNavigatedTo can attach the comment returned from the feedback page
            // to this appointment.
            SelectedAppointment = sender as Appointment;
            NavigationParameters np = new NavigationParameters();
            np.Add("Message", SelectedAppointment.FeedbackStatusMessage);
            await NavigationService.NavigateAsync(NavigationData.PostFeedbackPage, np);
        }

        void LoadPlaceHolderData()
        {
            // Five shimmer rows with filler text stand in while the request runs; they replace
            // PreviousAppointmentsList but not PreviousList, so paging stays off meanwhile.
            string XForString = "xxxxxxxxxxxx";
            PreviousAppointmentsList = new ObservableCollection<Appointment>();
            for (int count = 0; count < 5; count++)
            {
                Appointment appointment = new Appointment
                {
                    ActualPrice = "",
                    AppointmentDate = XForString,
                    AppointmentDay = "",
                    AppointmentStatus = "previous",
                    AppointmentTodayText = "",
                    CancellationRemark = "",
                    CategoryName = "",
                    ContactNum = "",
                    ShowShimmer = true,
                    OfferingPrice = XForString,
                    OfferName = XForString
                };
                PreviousAppointmentsList.Add(appointment);
            }

        }

        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // Re-arms the repeat gate each time the page is shown.
                _isRepeat = true;
                // Present only when returning with a feedback message; a blank or whitespace-only
                // message changes the icon and the text but posts nothing.
                if (parameters.ContainsKey("PostMessage"))
                {
                    IsGiveFeedbackImage = "blue_filled_chat.png";
                    FeedbackMessage = parameters["PostMessage"] as string;
                    if (FeedbackMessage.Trim() != "")
                    {
                        PostFeedbackComment postComment = new PostFeedbackComment
                        {
                            FeedbackType = AppResources.CS_Text,
                            FeedbackPostAppointmentId = SelectedAppointment.AppointmentId.ToString(),
                            FeedbackPostDesc = FeedbackMessage,
                            Wwid = AppData.UserID
                        };
                        IsBusy = true;
                        PostFeedbackComment message = await _servicesListService.PostFeedbackCommentAsync(postComment, string.Empty);
                        IsBusy = false;
                        // Success is matched case-insensitively against the resource text; only
                        // then is the appointment's status updated and a toast shown.
                        if (message.Message.ToLower() == AppResources.Success.ToLower())
                        {
                            SelectedAppointment.FeedbackStatus = FeedbackMessage;
                            CoreAppData.GetInstance.InvokeToast(AppResources.FeedbackPostedSuccessfully);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                // Clears the busy state if the post failed between the two IsBusy assignments.
                IsBusy = false;
            }
        }
    }
}
