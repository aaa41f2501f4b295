/*
 * Holds app-wide state that pages share by reading and writing static auto-properties: user
 * identity, the chosen service, offer and slot, appointment edit and rebook data, and flags. None
 * of the setters validate anything, so strings start null, ints 0 and bools false until some
 * caller assigns them. A single lazily created instance, handed out by Instance under a lock,
 * carries the few instance members: a weekend-day set, a category page list and
 * CancelAppointmentCode. CancelAppointmentCode turns an Appointment into a CancelAppointment, and
 * it reads the static UserID at call time, so UserID should be assigned first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using jalvoVan.Core.Resources;
using jalvoVan.Services.Models;

namespace jalvoVan.Services
{

    public sealed class AppData
    {
        /// <summary>
        /// These codes are static readonly rather than const, so they cannot appear as case labels
        /// in a switch. DailySchedule and Ticket are both 2, and Event and OpenEvent are both 3, so
        /// a stored value alone cannot tell those names apart.
        /// </summary>
        public static readonly int Hourly = 0;
        public static readonly int DailySchedule = 2;
        public static readonly int Event = 3;
        public static readonly int TimeSlots = 1;
        public static readonly int Ticket = 2;
        public static readonly int OpenEvent = 3;
        /// <summary>
        /// Property
        /// </summary>
        /// 

        public static EventDatum TappedEvent
        {
            get;set;
            
        }
        /// <summary>
        /// Copied into CancelAppointment.Wwid by CancelAppointmentCode; it is still null there if
        /// no caller has assigned it.
        /// </summary>
        public static string UserID
        {
            get;
            set;
        }
        public static string UserName
        {
            get;
            set;
        }
        public static string UserInitials
        {
            get;
            set;
        }
        public static string UserImage
        {
            get;
            set;
        }

        public static string VendorServiceId
        {
            get;
            set;
        }
        public static string ServiceName
        {
            get;
            set;
        }
        public static string CategorySelectedTitle
        {
            get;
            set;
        }
        public static string ServiceSubCategoryId
        {
            get;
            set;
        }
        /// <summary>
        /// Typed as object, so a reader must cast it back to whatever type was stored.
        /// </summary>
        public static object PageInstance
        {
            get;
            set;
        }

        public static string OfferName
        {
            get;
            set;
        }
        public static string OfferDuration
        {
            get;
            set;
        }
        public static string OfferPrice
        {
            get;
            set;
        }
        public static string SlotTime
        {
            get;
            set;
        }


        public static string SlotDate
        {
            get;
            set;
        }
        /// <summary>
        /// Kept apart from SlotTime, SlotDate and SlotNumber; nothing in this class copies values
        /// between the current and the Old fields.
        /// </summary>
        public static string OldSlotTime
        {
            get;
            set;
        }


        public static string OldSlotDate
        {
            get;
            set;
        }

          public static string OldSlotNumber
            {
                get;
                set;
            }
        public static string OfferDesc
        {
            get;
            set;
        }

        public static int OfferID
        {
            get;
            set;
        }
        public static string SlotNumber
        {
            get;
            set;
        }
        public static string SelectedFeedbackMessage
        {
            get;
            set;
        }
        public static string SelectedFeedbackMessageDesc
        {
            get;
            set;
        }
        public static int LikedOrNot
        {
            get;
            set;
        }
        public static int AppointmentId
        {
            get;
            set;
        }
        public static bool IsBookAPpointment
        {
            get;
            set;
        }
        public static bool IsReBookAPpointment
        {
            get;
            set;
        }
        public static Appointment EditAppointmentData
        {
            get;
            set;
        }
        public static Appointment ReBookAppointmentData
        {
            get;
            set;
        }
        public static string FromCreateOrEditPost
        {
            get;
            set;
        }

        public static ChildOffer SelectedChildOffers
        {
            get;
            set;
        }
        public static SpecialOffersViewAll SelectedSpecialOffersViewAll { get; set; }
        public static SpecialSubCategoryOffers SpecialOfferDetailsHome { get; set; }
        public static bool IsHomeSpecialDetail
        {
            get;
            set;
        }
        public static string EditAppVendorServiceId
        {
            get;
            set;
        }
        /// <summary>
        /// Nothing here updates this flag, so it stays false until some caller sets it.
        /// </summary>
        public static bool IsNetworkAvailable
        {
            get;
            set;
        }
        public static List<AvailableTimeSlot> todayAvailableTimeSlots
        {
            get;
            set;
        }

        public static ObservableCollection<Categories> CategoriesList { get; set; }

     
        /// <summary>
        /// Unlike most members this is per-instance, so it is reached through Instance. The day
        /// names are lowercased with the current culture, and the default HashSet comparer is
        /// case-sensitive, so lookups match only if they are lowercased the same way.
        /// </summary>
        public HashSet<string> IsraelWeekends { get; set; } =
            new HashSet<string>
            {
                AppResources.FRIDAY.ToLower(),
                AppResources.SATURDAY.ToLower()            
            };

        public static ObservableCollection<TrendingOffer> SpecialOffersList  { get; set; }
        
        public static bool isViewAll{ get; set; }

        public static int ClearanceLevel { get; set; }

        public static bool IsActiveUser { get; set; }

        public static bool IsTimeSlotAvialbale { get; set; }
        public static int ServiceOptionsID{ get; set; }

        /// <summary>
        /// Starts at 1 rather than the int default of 0.
        /// </summary>
        public static int OfferingPageNumberOfVisited { get; set; } = 1;

        /// <summary>
        /// Begins with '&amp;', so it must be appended after a URL that already has a query string.
        /// It requests upcoming appointments, at most 20 of them, starting from offset 0.
        /// </summary>
        public static string UpcomingAndLimit { get; set; } = "&appointType=upcoming&limit=20&offset=0";

        /// <summary>
        /// AboutUsPage sets this to true each time it appears; nothing in this class resets it.
        /// </summary>
        public static bool CanOpenDialler { get; set; }
        public static int EventTypeId { get; set; }
        public static bool IsEventStartedd { get; set; }

        /// <summary>
        /// A private constructor means Instance is the only way to get an object.
        /// </summary>
        private AppData()
        { 
        }

        /// <summary>
        /// AppointmentDate must hold a date and a time separated by a space, and the time must have
        /// at least two ':'-separated parts with a two-digit hour, otherwise indexing or Substring
        /// throws. The hour is converted from 24-hour to 12-hour form. For example "14:30:00"
        /// becomes "14:30", whose hour 14 is swapped for 2, giving "2:30 pm". "00:15" becomes
        /// "12:15 am", "12:00" becomes "12:00 pm", and "09:05" stays "09:05 am" with its leading
        /// zero.
        /// </summary>
        public CancelAppointment CancelAppointmentCode(Appointment SelectedAppointment)
        {
            var AppointmentDateTime = SelectedAppointment.AppointmentDate.Split(' ');
            var AppDateTime = AppointmentDateTime[1].Split(':');
            var AppHourMinutes = AppDateTime[0] + ":" + AppDateTime[1];
            var convertedTime = int.Parse(AppHourMinutes.Substring(0, 2));
            if (convertedTime == 0)
                AppHourMinutes = AppHourMinutes.Remove(0, 2).Insert(0, "12") + " am";
            else if (convertedTime < 12)
                AppHourMinutes += " am";
            else if (convertedTime == 12)
                AppHourMinutes += " pm";
            else
            {
                var AppHourMinutesRemoveHour = AppHourMinutes.Remove(0, 2);
                AppHourMinutes = AppHourMinutesRemoveHour.Insert(0, (convertedTime - 12).ToString()) + " pm";
            }

            // VendorServiceId joins the vendor and service ids with '_'. Date is the text before
            // the space, passed through unchanged. Convert.ToInt32 throws if SlotNumber is not
            // numeric.
            var CancelAppointment = new CancelAppointment
            {
                VendorServiceId = SelectedAppointment.VendorId + "_" + SelectedAppointment.ServiceId,
                SlotNumber = System.Convert.ToInt32(SelectedAppointment.SlotNumber),
                CategoryId = SelectedAppointment.CategoryId,
                OfferId = SelectedAppointment.OfferId,
                Wwid = UserID,
                Date = AppointmentDateTime[0],
                Time = AppHourMinutes,
                AppointmentId = SelectedAppointment.AppointmentId
            };

            return CancelAppointment;
        }

        /// <summary>
        /// This instance list is separate from the static CategoriesList; neither one is filled
        /// from the other here.
        /// </summary>
        public ObservableCollection<Categories> CategoriesPageList { get; set; }

        /// <summary>
        /// Singleton Pattern
        /// </summary>
        private static AppData instance = null;
        /// <summary>
        /// This is the lock object that serialises every read of Instance.
        /// </summary>
        private static readonly object padlock = new object();

        /// <summary>
        /// Each get takes the lock before checking, so concurrent first calls still create exactly
        /// one AppData; later calls return that same object.
        /// </summary>
        public static AppData Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new AppData();
                    }
                    return instance;
                }
            }
        }
    }
}
