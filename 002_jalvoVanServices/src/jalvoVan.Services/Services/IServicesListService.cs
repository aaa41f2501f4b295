/*
 * Contract for the services module's server calls. It covers services, offers and events, booking,
 * editing and cancelling appointments, reschedule replies, feedback, time slots, and reporting or
 * listing issues. Every member is asynchronous and returns its reply as a model type. Most members
 * take a query string and a token; the time slot, event, schedule, issue posting and reschedule
 * members take no token.
 */
using jalvoVan.Services.Models;
using System.Threading.Tasks;

namespace jalvoVan.Services.Services
{
    public interface IServicesListService
    {
        Task<ServicesList> GetServicesListAsync(string param, string token);
        Task<ReportIssueServiceOptionsModel> GetServiceOptionsListAsync(string param, string token);
        Task<GetFeedbackList> GetServicesFeedbackListAsync(string param, string token);
        Task<OffersList> GetOffersListAsync(string param, string token);
        Task<SpecialOffersViewAllList> GetSpecialOffersViewAllListAsync(string param, string token);
        Task<SpecialOffersList> GetSpecialOffersListAsync(string param, string token);
        Task<AboutsUsData> AboutUsAsync(string param, string token);
        Task<AppointmentsList> GetAppointmentsAsync(string param, string token);
        /// <summary>
        /// The daily-schedule flag goes as a string, not a bool.
        /// </summary>
        Task<BookAppointment> BookAppointmentAsync(BookAppointment appointment, string token, string isDailySchedule);
        Task<EditAppointment> EditAppointmentAsync(EditAppointment appointment, string token);
        Task<PostFeedbackComment> PostFeedbackCommentAsync(PostFeedbackComment feedback, string token);
        Task<PostFeedbackLike> PostFeedbackLikeAsync(PostFeedbackLike feedback, string token);
        Task<CancelAppointment> CancelAppointmentAsync(CancelAppointment cancelAppointment, string token);
        Task<CategoriesList> GetServiceSubCategories(string param, string token);
        Task<TimeSlotList> GetAvailableTimeSlots(string param, string token);
        /// <summary>
        /// Sends the image as raw bytes beside the model, with no token parameter.
        /// </summary>
        Task<CreateOrEditReportIssueModel> PostCreateOrEditReportIssueAsync(CreateOrEditReportIssueModel createOrEditReportIssueModel, byte[] imageAsBytes);
        Task<DeleteReportIssueModel> PostDeleteReportIssueAsync(DeleteReportIssueModel deleteReportIssueModel, string token);
        Task<ResponseOfCategoryList> GetReportIssueCategoryListAsync(string token);
        /// <summary>
        /// statusOfIssue selects which issues come back; IssuesClosedPageViewModel passes false for
        /// its closed list.
        /// </summary>
        Task<IssueListOfUser> GetReportIssueListModelAsync(string param, bool statusOfIssue, string token);
        Task<ReportIssueTaskListModel> GetReportIssueTaskListModelAsync(string token);
        /// <summary>
        /// Generic, so the caller names the type T that the reply is read into.
        /// </summary>
        Task<T> GetTimeSlots<T>(string vendorId, string day, string fromDate, string toDate, string eventType);
        Task<BookEventPost> BookEventAsync(BookEventPost eventSlots);
        Task<EventsList> GetEventsList();
        Task<DailySchedulePost> SaveDailyOrWeeklySchedule(DailySchedulePost dailySchedule, byte[] image);
        /// <summary>
        /// Both reschedule calls return the model type they were given, whose Response field
        /// carries the server's code and message.
        /// </summary>
        Task<RescheduleAppointmentModel> PostAcceptUserAppointment(RescheduleAppointmentModel model);
        Task<RejectUserAppointment> PostRejectUserAppointment(RejectUserAppointment model);
    }
}
