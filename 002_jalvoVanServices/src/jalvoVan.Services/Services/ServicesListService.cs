/*
 * Wraps the app's backend REST endpoints for service categories, offers, feedback, appointments,
 * time slots, events and issue reports, turning each call into a URL and one request through the
 * injected IRequestProvider. Every method builds its address the same way: a UriBuilder on
 * GlobalSettings.Instance.BaseEndpoint, with Path set to one of the route fields, then a
 * hand-built query string. The query usually carries the device's local time as currentTime, and
 * some queries also read ids from the shared AppData or CoreAppData state, so callers must set
 * those ids first. The read methods catch any exception, report it to AnalyticsSingleton and
 * return null or default(T), and a few reshape the response before returning it. The write methods
 * post a model, or a model plus image bytes as multipart, and let exceptions reach the caller.
 */
using jalvoVan.Core;
using jalvoVan.Core.Base.Services;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Services.Models;
using System;
using System.Threading.Tasks;

namespace jalvoVan.Services.Services
{
    /// <summary>
    /// Keeps no per-call state of its own; each call takes its context from its arguments and from
    /// the global GlobalSettings, AppData and CoreAppData values.
    /// </summary>
    public class ServicesListService : IServicesListService
    {
        /// <summary>
        /// Every request in this class goes through this provider, which does the HTTP work and the
        /// conversion to and from the model types.
        /// </summary>
        readonly IRequestProvider _requestProvider;
        /// <summary>
        /// Separator placed between the extra path segments that GetReportIssueListModelAsync
        /// appends to the issue-list route.
        /// </summary>
        readonly string pathData = "/";
        /// <summary>
        /// Each route field joins GlobalURIPath and a route name once, when the instance is
        /// constructed, so a later change to GlobalSettings.Instance.GlobalURIPath does not reach
        /// an existing instance. The value is used as UriBuilder.Path, not as a full URL.
        /// </summary>
        readonly string ApiUrlBase = $"{GlobalSettings.Instance.GlobalURIPath}serviceCategories";  
        readonly string GetFeedBackListApi = $"{GlobalSettings.Instance.GlobalURIPath}appointmentRatingDetails";
        readonly string trendingViewOffersApi = $"{GlobalSettings.Instance.GlobalURIPath}trendingViewOffers";
        readonly string AboutUsApi = $"{GlobalSettings.Instance.GlobalURIPath}overviewInfo";
        readonly string GetAppointmentsApi = $"{GlobalSettings.Instance.GlobalURIPath}getAppointments";
        readonly string BookAppointmentApi = $"{GlobalSettings.Instance.GlobalURIPath}saveAppointment";

        [Obsolete("No longer used")]
        readonly string EditAppointmentApi = $"{GlobalSettings.Instance.GlobalURIPath}editAppointment";
        readonly string ServiceSubCategories = $"{GlobalSettings.Instance.GlobalURIPath}serviceSubCategories";
        readonly string AvailableTimeSlots = $"{GlobalSettings.Instance.GlobalURIPath}availableSlots";
        readonly string SaveFeedbackLike = $"{GlobalSettings.Instance.GlobalURIPath}saveFeedbackLike";
        readonly string SaveFeedbackComment = $"{GlobalSettings.Instance.GlobalURIPath}saveFeedbackComment";       
        /// <summary>
        /// IsViewAllFalse and IsViewAllTrue hold the same route, so GetSpecialOffersListAsync and
        /// GetSpecialOffersViewAllListAsync differ only in their query strings and result types.
        /// </summary>
        readonly string IsViewAllFalse = $"{GlobalSettings.Instance.GlobalURIPath}getServiceCategoriesForMobile"; 
        readonly string IsViewAllTrue = $"{GlobalSettings.Instance.GlobalURIPath}getServiceCategoriesForMobile";
        readonly string CancelAppointmentApi = $"{GlobalSettings.Instance.GlobalURIPath}cancelAppointment";
        readonly string CreateOrEditReportIssue = $"{GlobalSettings.Instance.GlobalURIPath}createOrEditReportIssue";
        readonly string ReportIssueCategoryList = $"{GlobalSettings.Instance.GlobalURIPath}reportIssueCategoryList";
        readonly string DeleteReportIssue = $"{GlobalSettings.Instance.GlobalURIPath}deleteReportIssue";
        /// <summary>
        /// Base route for the user's issue list; the user value and the status flag are appended as
        /// path segments rather than query values.
        /// </summary>
        readonly string ResportIssuesList = $"{GlobalSettings.Instance.GlobalURIPath}reportissue/user";
        readonly string ResportIssueTasksList = $"{GlobalSettings.Instance.GlobalURIPath}issueTaskListForIssueType";
        readonly string IssueTypeListForMobile = $"{GlobalSettings.Instance.GlobalURIPath}issueTypeListForMobile";
        readonly string SaveEventAppointmentAPI = $"{GlobalSettings.Instance.GlobalURIPath}saveEventAppointment";
        readonly string EventsServices = $"{GlobalSettings.Instance.GlobalURIPath}eventsList";
        readonly string SaveDailyOrWeeklyScheduleApi = $"{GlobalSettings.Instance.GlobalURIPath}saveDailyOrWeeklySchedule";
        readonly string AcceptUserAppointment = $"{GlobalSettings.Instance.GlobalURIPath}userAppointmentApprovalOrReject";
        readonly string RejectUserAppointment = $"{GlobalSettings.Instance.GlobalURIPath}updateAppointmentStatus";
        public ServicesListService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }
        /// <summary>
        /// Fetches the service categories for the current building, with the building taken from
        /// CoreAppData.BuildingId.
        /// </summary>
        public async Task<ServicesList> GetServicesListAsync(string param, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = ApiUrlBase ?? ""
            };
            // With BuildingId 7 the address ends in ?currentTime=<local time in
            // DateFormats.FullDateString>&buildingId=7.
            var uri = builder.ToString()+"?currentTime="+ DateTime.Now.ToString(DateFormats.FullDateString) + "&buildingId="+ CoreAppData.BuildingId;
            ServicesList services;
            try
            {
                services = await _requestProvider.GetAsync<ServicesList>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                // Any exception from the request is reported to analytics and replaced by a null
                // result, so callers must test for null instead of catching.
                AnalyticsSingleton.GetInstance.Analyze(ex);

                services = null;
            }
            return services;
        }

        /// <summary>
        /// Requests the issue-type options with no query string at all, so the result does not
        /// depend on building or time.
        /// </summary>
        public async Task<ReportIssueServiceOptionsModel> GetServiceOptionsListAsync(string param, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = IssueTypeListForMobile ?? ""
            };
            var uri = builder.ToString();
            ReportIssueServiceOptionsModel serviceOptionsModel;
            try
            {
                serviceOptionsModel = await _requestProvider.GetAsync<ReportIssueServiceOptionsModel>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                serviceOptionsModel = null;
            }
            return serviceOptionsModel;
        }
        public async Task<GetFeedbackList> GetServicesFeedbackListAsync(string param, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetFeedBackListApi ?? ""
            };
            // param is placed straight after the '?', so it must already be a query fragment
            // without a leading '?' or '&'. For example, "vendorServiceId=3" gives
            // ?vendorServiceId=3&currentTime=<time>.
            var uri = builder.ToString() + "?" + param + "&currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString);
            GetFeedbackList services;
            try
            {
                services = await _requestProvider.GetAsync<GetFeedbackList>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                services = null;
            }
            return services;
        }
        public async Task<OffersList> GetOffersListAsync(string param, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = trendingViewOffersApi ?? ""
            };
            // The vendor service and sub-category ids come from AppData, so both must be set
            // before this call or the query carries stale values.
            var uri = builder.ToString() + "?vendorServiceId=" + AppData.VendorServiceId + "&categoryId="+ AppData.ServiceSubCategoryId+ "&currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString);
            OffersList services;
            try
            {
                services = await _requestProvider.GetAsync<OffersList>(uri).ConfigureAwait(continueOnCapturedContext: false);

                // Copies the first offer's Description and TrendingSubCategoryServiceIncluded,
                // plus the response-level IsTimeSlotAvailable, onto each child of the first offer
                // only; other offers stay unchanged. If the response or its first offer is absent,
                // the resulting exception falls into the catch below and the method returns null.
                for (var i = 0; i < services.Offers[0].ChildOffers.Count; i++)
                {
                    services.Offers[0].ChildOffers[i].OfferingDescription = services.Offers[0].Description;
                    services.Offers[0].ChildOffers[i].IsTimeSlotAvailable = services.IsTimeSlotAvailable;
                    services.Offers[0].ChildOffers[i].TrendingSubCategoryServiceIncluded = services.Offers[0].TrendingSubCategoryServiceIncluded;
                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                services = null;
            }
            return services;
        }
        public async Task<SpecialOffersViewAllList> GetSpecialOffersViewAllListAsync(string param, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = IsViewAllTrue ?? ""
            };
            // Paging is fixed at limit=20 and offset=0, so the view-all request always asks for
            // the first twenty entries, after whatever param contains.
            var uri = builder.ToString() + "?" + param + "&limit=20&offset=0&currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString)+ "&buildingId="+ CoreAppData.BuildingId;
            SpecialOffersViewAllList services;
            try
            {
                services = await _requestProvider.GetAsync<SpecialOffersViewAllList>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                services = null;
            }
            return services;
        }
        public async Task<SpecialOffersList> GetSpecialOffersListAsync(string param, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = IsViewAllFalse
            };
            // Same query as the view-all request minus the paging values, sent to the same route.
            var uri = builder.ToString() + "?" + param + "&currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString) + "&buildingId="+ CoreAppData.BuildingId;
            SpecialOffersList services;
            try
            {
                services = await _requestProvider.GetAsync<SpecialOffersList>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                services = null;
            }
            return services;
        }


        public async Task<AboutsUsData> AboutUsAsync(string param, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = AboutUsApi ?? ""
            };
            // About-us data is selected only by AppData.VendorServiceId, plus the current time.
            var uri = builder.ToString() + "?vendorServiceId=" + AppData.VendorServiceId + "&currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString);
            AboutsUsData services;
            try
            {
                services = await _requestProvider.GetAsync<AboutsUsData>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                services = null;
            }
            return services;
        }

        public async Task<AppointmentsList> GetAppointmentsAsync(string param, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetAppointmentsApi ?? ""
            };
            // param is spliced in raw after '?', as in the feedback request, so it must already be
            // a well-formed query fragment.
            var uri = builder.ToString() + "?" + param + "&currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString);
            AppointmentsList services;
            try
            {
                services = await _requestProvider.GetAsync<AppointmentsList>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                services = null;
            }
            return services;
        }

        /// <summary>
        /// Unlike the GET helpers, this has no try/catch: a failing request throws to the caller.
        /// CoreAppData.TenantId is added to the query next to the time.
        /// </summary>
        public async Task<BookAppointment> BookAppointmentAsync(BookAppointment appointment, string token, string isDailySchedule)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = BookAppointmentApi
            };
            var uri = builder.ToString() + "?currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString) + "&tenantId="+ CoreAppData.TenantId;
            return await _requestProvider.PostAsync<BookAppointment>(uri, appointment,token).ConfigureAwait(continueOnCapturedContext: false);
        }

        [Obsolete("No longer used")]
        public async Task<EditAppointment> EditAppointmentAsync(EditAppointment appointment, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = EditAppointmentApi
            };
            // Sends only the current time in the query; the edit details travel in the posted
            // EditAppointment body.
            var uri = builder.ToString() + "?currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<EditAppointment>(uri, appointment, token).ConfigureAwait(continueOnCapturedContext: false);
        }
        /// <summary>
        /// Posts the comment model with the token; any exception propagates, as in every POST
        /// helper here.
        /// </summary>
        public async Task<PostFeedbackComment> PostFeedbackCommentAsync(PostFeedbackComment feedback, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SaveFeedbackComment
            };
            var uri = builder.ToString() + "?currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<PostFeedbackComment>(uri, feedback, token).ConfigureAwait(continueOnCapturedContext: false);
        }
        /// <summary>
        /// Same pattern as the comment post, on the like route.
        /// </summary>
        public async Task<PostFeedbackLike> PostFeedbackLikeAsync(PostFeedbackLike feedback, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SaveFeedbackLike ?? ""
            };
            var uri = builder.ToString() + "?currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<PostFeedbackLike>(uri, feedback, token).ConfigureAwait(continueOnCapturedContext: false);
        }
        /// <summary>
        /// Cancellation details travel in the posted body; the query carries only the current time.
        /// </summary>
        public async Task<CancelAppointment> CancelAppointmentAsync(CancelAppointment cancelAppointment, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = CancelAppointmentApi
            };
            var uri = builder.ToString() + "?currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<CancelAppointment>(uri, cancelAppointment, token).ConfigureAwait(continueOnCapturedContext: false);
        }

        public async Task<CategoriesList> GetServiceSubCategories(string param, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = ServiceSubCategories
            };
            // isForVendor is fixed to false, and the vendor service comes from
            // AppData.VendorServiceId.
            var uri = builder.ToString()+ "?vendorServiceId="+ AppData.VendorServiceId+"&isForVendor=false" + "&currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString);
            CategoriesList services;
            try
            {
                services = await _requestProvider.GetAsync<CategoriesList>(uri).ConfigureAwait(continueOnCapturedContext: false);

                // Every returned category gets the same two colour values, overwriting whatever
                // the response held for them.
                for (var i = 0; i < services.Categorie.Count; i++)
                {
                    Categories vm = services.Categorie[i];
                    vm.SelectedColorr = "Transparent";
                    vm.SelectedTabColor = "#80FFFFFF";
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                services = null;
            }
            return services;
        }

        public async Task<TimeSlotList> GetAvailableTimeSlots(string param, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = AvailableTimeSlots
            };
            // The first argument is sent as vendorServiceId and the second as day.
            var uri = builder.ToString() + "?vendorServiceId="+ param+"&day="+token+"&currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString);
            TimeSlotList services;
            try
            {
                services = await _requestProvider.GetAsync<TimeSlotList>(uri).ConfigureAwait(continueOnCapturedContext: false);
                
                // Fills in display fields from AvailableTimeHeading. Because the comparisons are
                // exact and case-sensitive, any heading other than "Morning" or "Afternoon",
                // including null or "morning", takes the evening branch.
                for(var i = 0; i < services.TimeSlots.Count; i++)
                {
                    TimeSlot vm = services.TimeSlots[i];
                    if(vm.AvailableTimeHeading == "Morning")
                    {
                        vm.ImageSource = "morning_time.png";
                    }
                    else if (vm.AvailableTimeHeading == "Afternoon")
                    {
                        vm.ImageSource = "afternoon_time.png";
                    }
                    else
                    {
                        vm.ImageSource = "evening_time.png";
                    }

                    // For example, "Afternoon" gets afternoon_time.png and "12:00 PM - 4:00 PM",
                    // while "Evening" gets evening_time.png and "after 4:00 PM".
                    if (vm.AvailableTimeHeading == "Morning")
                    {
                        vm.AvailableTime = "before 12:00 PM";
                    }
                    else if (vm.AvailableTimeHeading == "Afternoon")
                    {
                        vm.AvailableTime = "12:00 PM - 4:00 PM";
                    }
                    else
                    {
                        vm.AvailableTime = "after 4:00 PM";
                    }

                }
            }
            catch (Exception ex)
            {
                // A null response, or a null TimeSlots list, throws inside the loop and ends up
                // here, so the caller sees null.
                AnalyticsSingleton.GetInstance.Analyze(ex);
                services = null;
            }
            return services;
        }

        /// <summary>
        /// Sends the issue model together with the image bytes as a multipart request, scoped to
        /// the current building by CoreAppData.BuildingId.
        /// </summary>
        public async Task<CreateOrEditReportIssueModel> PostCreateOrEditReportIssueAsync(CreateOrEditReportIssueModel createOrEditReportIssueModel, byte[] imageAsBytes)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = CreateOrEditReportIssue
            };
            var uri = builder.ToString() + "?currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString) + "&buildingId="+ CoreAppData.BuildingId;
            return await _requestProvider.PostMultipartAsync<CreateOrEditReportIssueModel>(uri, createOrEditReportIssueModel, imageAsBytes).ConfigureAwait(continueOnCapturedContext: false);
        }

        public async Task<DeleteReportIssueModel > PostDeleteReportIssueAsync(DeleteReportIssueModel deleteReportIssueModel, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = DeleteReportIssue
            };
            // No query string is added; the issue to delete is identified only by the posted
            // model.
            var uri = builder.ToString();
            return await _requestProvider.PostAsync<DeleteReportIssueModel>(uri, deleteReportIssueModel).ConfigureAwait(continueOnCapturedContext: false);
        }

        public async Task<ResponseOfCategoryList> GetReportIssueCategoryListAsync( string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = ReportIssueCategoryList
            };
            // The category list request has no query string, so every caller gets the same list.
            var uri = builder.ToString();
            ResponseOfCategoryList repairCategoryModel;

            try
            {
                repairCategoryModel = await _requestProvider.GetAsync<ResponseOfCategoryList>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                repairCategoryModel = null;
            }
            return repairCategoryModel;
        }

        public async Task<IssueListOfUser> GetReportIssueListModelAsync(string param, bool statusOfIssue, string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = ResportIssuesList
            };
            // With param "42" and statusOfIssue true, the path gets /42/True appended, because
            // bool.ToString yields "True" or "False" with a capital letter.
            var uri = builder.ToString()+pathData+param+pathData+statusOfIssue.ToString();
            IssueListOfUser reportIssueModel;
            try
            {
                reportIssueModel = await _requestProvider.GetAsync<IssueListOfUser>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                reportIssueModel = null;
            }
            return reportIssueModel;
        }

        public async Task<ReportIssueTaskListModel> GetReportIssueTaskListModelAsync( string token)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = ResportIssueTasksList
            };
            // The issue type is read from AppData.ServiceOptionsID, so the chosen option must be
            // stored there before this call.
            var uri = builder.ToString()+ "?issueType=" + AppData.ServiceOptionsID;
            ReportIssueTaskListModel taxListm;

            try
            {
                taxListm = await _requestProvider.GetAsync<ReportIssueTaskListModel>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                
                taxListm = null;
            }
            return taxListm;
        }


        /// <summary>
        /// Generic slot query that lets the caller choose the response type. It adds the user id
        /// from CoreAppData.UserID, a date range and an event type to the vendor and day values.
        /// </summary>
        public async Task<T> GetTimeSlots <T>(string vendorId, string day, string fromDate,string toDate,string eventType)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = AvailableTimeSlots
            };
            var uri = builder.ToString() + "?vendorServiceId=" + vendorId + "&day=" + day + "&currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString)+ "&wwid="+ CoreAppData.UserID+"&fromDate="+fromDate+ "&toDate="+toDate+"&eventType="+eventType;
            // Starting from default(T) means a failure returns null for reference types, or the
            // zero value for value types.
            T  list = default(T);
            try
            {
                list = await _requestProvider.GetAsync<T>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return list;
        }
        public async Task<BookEventPost> BookEventAsync(BookEventPost eventSlots)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SaveEventAppointmentAPI
            };
            // Booking an event adds CoreAppData.TenantId to the query, like the appointment
            // booking.
            var uri = builder.ToString() + "?currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString) + "&tenantId=" + CoreAppData.TenantId;
            return await _requestProvider.PostAsync<BookEventPost>(uri, eventSlots).ConfigureAwait(continueOnCapturedContext: false);
        }
        public async Task<EventsList> GetEventsList()
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = EventsServices
            };
            // Uses an explicit 24-hour year-month-day format instead of
            // DateFormats.FullDateString, so a change to that constant does not affect this
            // request.
            var uri = builder.ToString() + "?currentTime=" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            EventsList services;
            try
            {
                services = await _requestProvider.GetAsync<EventsList>(uri).ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                services = null;
            }
            return services;
        }

        /// <summary>
        /// Multipart post of the schedule model and its image, with the current time and
        /// CoreAppData.TenantId in the query.
        /// </summary>
        public async Task<DailySchedulePost> SaveDailyOrWeeklySchedule(DailySchedulePost dailySchedule, byte[] image)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SaveDailyOrWeeklyScheduleApi
            };
            var uri = builder.ToString() + "?currentTime=" + System.DateTime.Now.ToString(DateFormats.FullDateString) + "&tenantId=" + CoreAppData.TenantId;
            return await _requestProvider.PostMultipartAsync<DailySchedulePost>(uri, dailySchedule, image).ConfigureAwait(continueOnCapturedContext: false);
        }
        public async Task<RescheduleAppointmentModel> PostAcceptUserAppointment(RescheduleAppointmentModel model)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = AcceptUserAppointment
            };
            // The approval request carries no query string; everything it sends is in the posted
            // model.
            var uri = builder.ToString();
            return await _requestProvider.PostAsync<RescheduleAppointmentModel>(uri, model).ConfigureAwait(continueOnCapturedContext: false);
        }
        public async Task<RejectUserAppointment> PostRejectUserAppointment(RejectUserAppointment model)
        {
            var builder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = RejectUserAppointment
            };
            // The same appointment values go both in the query string and in the posted body. Each
            // value is concatenated with its default ToString, and a null value becomes an empty
            // string, so a null comment gives appointmentComment= with nothing after it.
            var uri = builder.ToString()+"?appointmentId="+ model.ID+"&appointmentStatus="+ model.AppointmentStatus
                +"&appointmentComment=" + model.AppoinmentComment+"&appointmentTime="+ model.AppoinmentTime+ "&appointmentStartTime="
                +model.AppointmentStartTime+"&appointmentEndTime="+model.AppointmentEndTime;
            return await _requestProvider.PostAsync<RejectUserAppointment>(uri, model).ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
