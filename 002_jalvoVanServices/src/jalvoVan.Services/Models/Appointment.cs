/*
 * Models the appointments screen: the per-tab lists read from JSON, each appointment with its
 * status-driven display properties, and the request and reply shapes for accepting or rejecting a
 * vendor's reschedule. Appointment derives from Prism's BindableBase, so properties set through
 * SetProperty notify bound views. The computed visibility, image and colour properties are
 * evaluated on each read and raise no change of their own. They compare AppointmentStatus with
 * ordinal, case-sensitive == against "upcoming", "previous", "rejected" and "incomplete", so the
 * server must send those exact strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;
using Xamarin.Forms;

namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Appointments of the user, by tab (reply of getAppointments).
    /// </summary>
    public class AppointmentsList
    {
        /// <summary>
        /// Each list starts empty, so when a tab's key is missing from the reply the list stays
        /// empty instead of null.
        /// </summary>
        [JsonProperty(PropertyName = "upcoming")]
        public List<Appointment> UpcomingAppList { get; set; } = new List<Appointment>();

        [JsonProperty(PropertyName = "previous")]
        public List<Appointment> PreviousAppList { get; set; } = new List<Appointment>();

        [JsonProperty(PropertyName = "rejected")]
        public List<Appointment> RejectedAppList { get; set; } = new List<Appointment>();

        [JsonProperty(PropertyName = "incomplete")]
        public List<Appointment> InCompleteAppList { get; set; } = new List<Appointment>();
    }

    /// <summary>
    /// One appointment (service, daily schedule or event slot).
    /// </summary>
    public class Appointment : BindableBase
    {
        /// <summary>
        /// Backing fields for the properties that notify on change; the other properties are plain
        /// auto-properties that change silently.
        /// </summary>
        private string _appointmentDuration;
        private string _appointmentTodayText;
        private string _cancellationRemark;
        private bool _categoryVisibility;
        private string _feedbackStatus;
        private bool _isClockVisible;
        private bool _isPriceVisible;
        /// <summary>
        /// Starts true so a new appointment can be liked; LikesEnabled still reads false once Liked
        /// is set.
        /// </summary>
        private bool _likesEnabled = true;

        [JsonProperty(PropertyName = "appointmentId")]
        public int AppointmentId { get; set; }

        /// <summary>
        /// "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        [JsonProperty(PropertyName = "appointmentDate")]
        public string AppointmentDate { get; set; }

        [JsonProperty(PropertyName = "appointmentDay")]
        public string AppointmentDay { get; set; }

        [JsonProperty(PropertyName = "appointmentDuration")]
        public string AppointmentDuration { get => _appointmentDuration; set => SetProperty(ref _appointmentDuration, value); }

        [JsonProperty(PropertyName = "appointmentStartTime")]
        public string AppointmentStartTime { get; set; }

        [JsonProperty(PropertyName = "appointmentEndTime")]
        public string AppointmentEndTime { get; set; }

        /// <summary>
        /// upcoming, previous, rejected or incomplete.
        /// </summary>
        [JsonProperty(PropertyName = "appointmentStatus")]
        public string AppointmentStatus { get; set; }

        /// <summary>
        /// Notifies on change, unlike the plain status-derived properties below.
        /// </summary>
        public string AppointmentTodayText { get => _appointmentTodayText; set => SetProperty(ref _appointmentTodayText, value); }

        [JsonProperty(PropertyName = "actualPrice")]
        public string ActualPrice { get; set; }

        [JsonProperty(PropertyName = "offeringPrice")]
        public string OfferingPrice { get; set; }

        [JsonProperty(PropertyName = "cancellationRemark")]
        public string CancellationRemark { get => _cancellationRemark; set => SetProperty(ref _cancellationRemark, value); }

        [JsonProperty(PropertyName = "categoryId")]
        public int CategoryId { get; set; }

        [JsonProperty(PropertyName = "categoryName")]
        public string CategoryName { get; set; }

        public bool CategoryVisibility { get => _categoryVisibility; set => SetProperty(ref _categoryVisibility, value); }

        [JsonProperty(PropertyName = "contactNum")]
        public string ContactNum { get; set; }

        [JsonProperty(PropertyName = "eventTypeId")]
        public int EventTypeId { get; set; }

        /// <summary>
        /// Also raises IsGiveFeedbackImage, because that icon is computed from this value and would
        /// otherwise keep showing the old image.
        /// </summary>
        [JsonProperty(PropertyName = "feedbackStatus")]
        public string FeedbackStatus { get => _feedbackStatus; set { SetProperty(ref _feedbackStatus, value); RaisePropertyChanged(nameof(IsGiveFeedbackImage)); } }

        [JsonProperty(PropertyName = "feedbackStatusMessage")]
        public string FeedbackStatusMessage { get; set; }

        public bool IsClockVisible { get => _isClockVisible; set => SetProperty(ref _isClockVisible, value); }

        [JsonProperty(PropertyName = "isDailySchedule")]
        public bool IsDailySchedule { get; set; }

        public bool IsPriceVisible { get => _isPriceVisible; set => SetProperty(ref _isPriceVisible, value); }

        [JsonProperty(PropertyName = "offerDesc")]
        public string OfferDesc { get; set; }

        [JsonProperty(PropertyName = "offerId")]
        public int OfferId { get; set; }

        [JsonProperty(PropertyName = "offerName")]
        public string OfferName { get; set; }

        [JsonProperty(PropertyName = "personalNote")]
        public string PersonalNote { get; set; }

        [JsonProperty(PropertyName = "serviceCategoryName")]
        public string ServiceCategoryName { get; set; }

        [JsonProperty(PropertyName = "serviceId")]
        public string ServiceId { get; set; }

        [JsonProperty(PropertyName = "serviceName")]
        public string ServiceName { get; set; }

        [JsonProperty(PropertyName = "serviceTypeId")]
        public int ServiceTypeId { get; set; }

        /// <summary>
        /// Raises no notification. IsCancelVisible, IsCallVisible, IsChatVisible and IsLikeVisible
        /// are false while it is true, and they are read with whatever value it has when bound.
        /// </summary>
        public bool ShowShimmer { get; set; }

        [JsonProperty(PropertyName = "slotNumber")]
        public string SlotNumber { get; set; }

        [JsonProperty(PropertyName = "vendorId")]
        public string VendorId { get; set; }

        /// <summary>
        /// The time the vendor moved the appointment to, waiting for the user's answer.
        /// </summary>
        [JsonProperty(PropertyName = "rescheduledTime")]
        public string RescheduledTime { get; set; }

        [JsonProperty(PropertyName = "vendorRescheduled")]
        public bool VendorRescheduled { get; set; }

        [JsonProperty(PropertyName = "likes")]
        public bool Liked { get; set; }

        /// <summary>
        /// Cancel shows only for an upcoming appointment the vendor has not rescheduled. A
        /// vendor-rescheduled one waits for the user's accept or reject instead.
        /// </summary>
        public bool IsCancelVisible => !ShowShimmer && AppointmentStatus == "upcoming" && !VendorRescheduled;

        public bool IsCallVisible => !ShowShimmer && !string.IsNullOrEmpty(ContactNum);

        /// <summary>
        /// Shows the cancellation remark on the rejected and incomplete tabs, whether or not
        /// ShowShimmer is set.
        /// </summary>
        public bool IsCancelRemarkVisible => AppointmentStatus == "rejected" || AppointmentStatus == "incomplete";

        public bool IsChatVisible => !ShowShimmer && AppointmentStatus == "previous";

        public bool IsLikeVisible => !ShowShimmer && AppointmentStatus == "previous";

        /// <summary>
        /// True only while the flag is true and the appointment is not yet liked. Changing Liked
        /// raises nothing here, so the value is re-read only when LikesEnabled itself is set.
        /// </summary>
        public bool LikesEnabled { get => _likesEnabled && !Liked; set => SetProperty(ref _likesEnabled, value); }

        public string LikesImage => Liked ? "blue_filled_like.png" : "like.png";

        /// <summary>
        /// Null or empty feedback status gives the plain chat icon; any status text gives the
        /// filled one.
        /// </summary>
        public string IsGiveFeedbackImage => string.IsNullOrEmpty(FeedbackStatus) ? "chat.png" : "blue_filled_chat.png";

        /// <summary>
        /// Example: "rejected" gives rejected.png and "incomplete" gives incomplete.png. Any other
        /// status, including "previous" or null, gives upcoming.png.
        /// </summary>
        public string StatusIcon => AppointmentStatus == "rejected" ? "rejected.png" : AppointmentStatus == "incomplete" ? "incomplete.png" : "upcoming.png";

        /// <summary>
        /// Same three-way choice as StatusIcon, returning one text colour per case. Color.FromHex
        /// parses the string on every read.
        /// </summary>
        public Color StatusTextColor => AppointmentStatus == "rejected" ? Color.FromHex("#E53935") : AppointmentStatus == "incomplete" ? Color.FromHex("#FB8C00") : Color.FromHex("#0071C5");
    }

    /// <summary>
    /// Reply of an appointment action (approve or reject a vendor's reschedule).
    /// </summary>
    public class AppointmentActionResponse
    {
        /// <summary>
        /// The server's code and message after an accept or reject; both action models below embed
        /// it.
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// The user accepts the time the vendor rescheduled an appointment to.
    /// </summary>
    public class RescheduleAppointmentModel
    {
        [JsonProperty(PropertyName = "id")]
        public int ID { get; set; }

        [JsonProperty(PropertyName = "newAppointmentDateTime")]
        public string NewAppointmentDateTime { get; set; }

        /// <summary>
        /// A short here, while Appointment.SlotNumber is a string, so the caller converts the value
        /// before sending.
        /// </summary>
        [JsonProperty(PropertyName = "oldSlotNumber")]
        public short OldSlotNumber { get; set; }

        [JsonProperty(PropertyName = "vendorId")]
        public string VendorId { get; set; }

        [JsonProperty(PropertyName = "offerId")]
        public int OfferId { get; set; }

        [JsonProperty(PropertyName = "serviceBuildingMapId")]
        public string ServiceBuildingMapId { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string wwid { get; set; }

        /// <summary>
        /// PostAcceptUserAppointment returns this same type, so the reply's code and message arrive
        /// in this field.
        /// </summary>
        [JsonProperty(PropertyName = "response")]
        public AppointmentActionResponse Response { get; set; }
    }

    /// <summary>
    /// The user rejects the time the vendor rescheduled an appointment to.
    /// </summary>
    public class RejectUserAppointment
    {
        [JsonProperty(PropertyName = "id")]
        public int ID { get; set; }

        [JsonProperty(PropertyName = "appointmentStatus")]
        public string AppointmentStatus { get; set; }

        [JsonProperty(PropertyName = "appointmentComment")]
        public string AppoinmentComment { get; set; }

        [JsonProperty(PropertyName = "appointmentTime")]
        public string AppoinmentTime { get; set; }

        [JsonProperty(PropertyName = "appointmentStartTime")]
        public string AppointmentStartTime { get; set; }

        [JsonProperty(PropertyName = "appointmentEndTime")]
        public string AppointmentEndTime { get; set; }

        /// <summary>
        /// PostRejectUserAppointment returns this same type, so the server's answer is read from
        /// here.
        /// </summary>
        [JsonProperty(PropertyName = "response")]
        public AppointmentActionResponse Response { get; set; }
    }
}
