// Stand-in for the iBemsServices backend: part 002's services endpoints (service categories, offers, time slots, appointments, feedback, events, service requests).
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace jalvoVan.Backend
{
    public class SvcHours { public string Days, WorkingHour; }
    public class SvcVendor
    {
        public string VendorId, ServiceId, Name, Image = "", ContactNum, AboutUs, OwnerName, OwnerMail, OwnerImg = "", ShopLocation, Open = "09:00", Close = "17:00";
        public int BuildingId, ServiceTypeId = 1, SlotMinutes = 30, Likes;
        public bool IsEventHost;
        public List<string> Images = new();
        public List<SvcHours> Hours = new();
        [JsonIgnore] public string Id => VendorId + "_" + ServiceId;
    }
    public class SvcSubCategory { public int Id; public string VendorServiceId, Name, Overview; public List<string> Images = new(), Included = new(); }
    public class SvcOffer
    {
        public int OfferId, SubCategoryId, DiscountOfferId, DiscountOfferStatus;
        public string Name, Description, Duration, Price, ActualPrice, DiscountOfferDuration = "", DiscountOfferRecurrence = "";
        public List<string> Images = new();
    }
    public class SvcHoliday { public int BuildingId, DayOffset; public string Remark; public DateTime Date; }
    public class SvcSession { public string Description, Start, End; public int Capacity; }
    public class SvcEvent
    {
        public string VendorServiceId, Name, TypeName, Image = "", Location;
        public int EventTypeId, OfferId, CategoryId, DisplayOrder, FromDayOffset, ToDayOffset;
        public bool IsSingleEvent, IsSessionRestricted;
        public List<string> LineInformation = new();
        public List<SvcSession> Sessions = new();
        public DateTime From, To;
    }
    public class SvcAppointment
    {
        public int AppointmentId, OfferId, SlotNumber, DayOffset, RescheduledDayOffset, RescheduledSlot, FeedbackDaysAgo;
        // Status: P requested, A accepted, R rejected, C cancelled.
        public string Wwid, VendorServiceId, Status = "P", Details = "", ContactNumber = "", Remark = "", Feedback = "", ImageName;
        public bool Liked, Rescheduled, IsDailySchedule;
        public DateTime Start, End, RescheduledStart, FeedbackDate;
    }
    public class IssueType { public int Id; public string Name, Image; }
    public class IssueTask { public int Id, IssueType; public string TaskId, TaskName, AssetId, AssetName; }
    public class Issue
    {
        public int IssueId, IssueType, DaysAgo;
        // Status: N new, I in progress, C closed.
        public string Wwid, TaskId, AssetId, Title = "", Description, Location, Status = "N", ReportedThrough, ImageName, VendorServiceId = "0_0";
        public DateTime Created;
        public List<string> History = new();
    }

    public partial class Store
    {
        public List<SvcVendor> SvcVendors = new();
        public List<SvcSubCategory> SvcSubCategories = new();
        public List<SvcOffer> SvcOffers = new();
        public List<SvcHoliday> SvcHolidays = new();
        public List<SvcEvent> SvcEvents = new();
        public List<SvcAppointment> SvcAppointments = new();
        public List<IssueType> IssueTypes = new();
        public List<IssueTask> IssueTasks = new();
        public List<Issue> Issues = new();
        // Issue and daily-schedule photos by file name, served back at /iBemsServices/serviceImages/{name}.
        [JsonIgnore] public readonly Dictionary<string, byte[]> ServiceImages = new(StringComparer.OrdinalIgnoreCase);

        public void LoadServices(string path)
        {
            JsonConvert.PopulateObject(File.ReadAllText(path), this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            var today = DateTime.Today;
            foreach (var h in SvcHolidays) h.Date = today.AddDays(h.DayOffset);
            foreach (var e in SvcEvents) (e.From, e.To) = (today.AddDays(e.FromDayOffset), today.AddDays(e.ToDayOffset));
            // Seeded days are relative to today; one that falls on a weekend or holiday moves on to the next open day (back, for past ones).
            DateTime OpenDay(string vendorServiceId, DateTime day, int step)
            {
                for (int i = 0; i < 14 && SlotsOf(vendorServiceId, day).Count == 0; i++) day = day.AddDays(step);
                return day;
            }
            foreach (var a in SvcAppointments)
            {
                var day = OpenDay(a.VendorServiceId, today.AddDays(a.DayOffset), a.DayOffset < 0 ? -1 : 1);
                (a.Start, a.End) = SlotTime(a.VendorServiceId, day, a.SlotNumber) ?? (day, day);
                if (a.Rescheduled)
                    a.RescheduledStart = SlotTime(a.VendorServiceId, OpenDay(a.VendorServiceId, today.AddDays(Math.Max(a.RescheduledDayOffset, (day - today).Days + 1)), 1), a.RescheduledSlot)?.Start ?? a.Start;
                a.FeedbackDate = DateTime.Now.AddDays(-a.FeedbackDaysAgo);
            }
            foreach (var i in Issues)
            {
                i.Created = DateTime.Now.AddDays(-i.DaysAgo);
                i.History.Add($"Open {i.Created:yyyy-MM-dd HH:mm}");
                if (i.Status != "N") i.History.Add($"{IssueStatusText(i.Status)} {i.Created.AddDays(1):yyyy-MM-dd HH:mm}");
            }
        }

        public SvcVendor FindVendor(string vendorServiceId) => SvcVendors.FirstOrDefault(v => v.Id == vendorServiceId);
        public SvcEvent FindEvent(string vendorServiceId) => SvcEvents.FirstOrDefault(e => e.VendorServiceId == vendorServiceId);
        public SvcSubCategory SubCategoryOf(SvcOffer o) => SvcSubCategories.FirstOrDefault(s => s.Id == o?.SubCategoryId);
        // Special offers (discountOfferStatus 1) of the building's services, with their sub-category and service.
        public List<(SvcOffer Offer, SvcSubCategory Category, SvcVendor Vendor)> SpecialOffers(int buildingId) => SvcOffers.Where(o => o.DiscountOfferStatus == 1)
            .Select(o => (Offer: o, Category: SubCategoryOf(o))).Select(x => (x.Offer, x.Category, Vendor: FindVendor(x.Category?.VendorServiceId)))
            .Where(x => x.Vendor != null && x.Vendor.BuildingId == buildingId && !x.Vendor.IsEventHost).ToList();
        public static string IssueStatusText(string status) => status switch { "C" => "Closed", "I" => "In progress", _ => "Open" };

        // A weekend of the building or a holiday: the remark, else null.
        public string ClosedDay(int buildingId, DateTime date) =>
            SvcHolidays.FirstOrDefault(h => h.BuildingId == buildingId && h.Date == date.Date)?.Remark
            ?? (FindBuilding(buildingId)?.Weekends.Contains(date.DayOfWeek.ToString()) == true ? "Weekend" : null);

        // A service's slots are numbered 1..n each day from its opening time; an event's slots are numbered over its days and sessions.
        public List<(int Number, DateTime Start, DateTime End, SvcSession Session)> SlotsOf(string vendorServiceId, DateTime date)
        {
            var result = new List<(int, DateTime, DateTime, SvcSession)>();
            var vendor = FindVendor(vendorServiceId);
            if (vendor == null || ClosedDay(vendor.BuildingId, date) != null) return result;
            if (FindEvent(vendorServiceId) is SvcEvent ev)
            {
                if (date.Date < ev.From || date.Date > ev.To) return result;
                int day = (date.Date - ev.From).Days;
                for (int s = 0; s < ev.Sessions.Count; s++)
                    result.Add((day * ev.Sessions.Count + s + 1, date.Date + TimeSpan.Parse(ev.Sessions[s].Start, CultureInfo.InvariantCulture), date.Date + TimeSpan.Parse(ev.Sessions[s].End, CultureInfo.InvariantCulture), ev.Sessions[s]));
                return result;
            }
            if (vendor.SlotMinutes <= 0) return result;
            var open = date.Date + TimeSpan.Parse(vendor.Open, CultureInfo.InvariantCulture);
            var close = date.Date + TimeSpan.Parse(vendor.Close, CultureInfo.InvariantCulture);
            for (int n = 1; open.AddMinutes(vendor.SlotMinutes * n) <= close; n++)
                result.Add((n, open.AddMinutes(vendor.SlotMinutes * (n - 1)), open.AddMinutes(vendor.SlotMinutes * n), null));
            return result;
        }

        public (DateTime Start, DateTime End)? SlotTime(string vendorServiceId, DateTime date, int number) =>
            SlotsOf(vendorServiceId, date).Where(s => s.Number == number).Select(s => ((DateTime, DateTime)?)(s.Start, s.End)).FirstOrDefault();

        public static bool Holds(SvcAppointment a) => a.Status is "P" or "A";

        // How many live bookings (or a vendor's proposed new time) hold a slot.
        public int Bookings(string vendorServiceId, DateTime start, int exceptId = 0) =>
            SvcAppointments.Count(a => a.AppointmentId != exceptId && Store.Holds(a) && a.VendorServiceId == vendorServiceId && (a.Start == start || a.Rescheduled && a.RescheduledStart == start));

        public int SlotCapacity(SvcSession session) => session?.Capacity ?? 1;

        // Which tab of "My appointments" an appointment is on, or null (cancelled).
        public static string ListOf(SvcAppointment a, DateTime now) => a.Status switch
        {
            "R" => "rejected",
            "P" => a.Start >= now ? "upcoming" : "incomplete",
            "A" => a.Start >= now ? "upcoming" : "previous",
            _ => null
        };
    }

    public static class Services
    {
        const string Api = "/iBemsServices/api/";
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        static readonly string[] DateFormats = { "yyyy-MM-dd", "dd/MM/yyyy", "dd-MM-yyyy", "yyyy-MM-dd HH:mm:ss" };

        static DateTime Now(string currentTime) =>
            DateTime.TryParseExact(currentTime?.Split('.')[0], "yyyy-MM-dd HH:mm:ss", Invariant, DateTimeStyles.None, out var t) ? t : DateTime.Now;
        static DateTime? Date(string text) => DateTime.TryParseExact(text?.Trim(), DateFormats, Invariant, DateTimeStyles.None, out var d) ? d.Date : null;
        static string Clock(DateTime t) => t.ToString("hh:mm tt", Invariant);
        static JObject Response(int code, string message, object data = null) => JObject.FromObject(new { code, message, data = data ?? new List<string>() });
        static bool IsGuest(User u) => u.Role == "guest" || u.EmployeeType == "GST";

        static string ImageUrl(HttpRequest request, string name) => string.IsNullOrEmpty(name) ? "" : $"{request.Scheme}://{request.Host}/iBemsServices/serviceImages/{name}";

        static object OfferJson(Store store, SvcOffer o) => new
        {
            offers = o.Name, offerDesc = o.Description, offerImage = o.Images, offeringDuration = o.Duration, offeringPrice = o.Price, offerActualPrice = o.ActualPrice, offerId = o.OfferId,
            discountOfferId = o.DiscountOfferId, discountOfferStatus = o.DiscountOfferStatus, discountOfferDuration = o.DiscountOfferDuration, discountOfferRecurrence = o.DiscountOfferRecurrence
        };

        static object HolidayJson(string remark, DateTime date) => new { holidayRemark = remark, holidayDay = date.DayOfWeek.ToString(), holidayDate = date.ToString("yyyy-MM-dd", Invariant) };

        static object AppointmentJson(Store store, SvcAppointment a, string list)
        {
            var vendor = store.FindVendor(a.VendorServiceId);
            var offer = store.SvcOffers.FirstOrDefault(o => o.OfferId == a.OfferId);
            var category = store.SubCategoryOf(offer);
            var ev = store.FindEvent(a.VendorServiceId);
            var session = ev == null ? null : store.SlotsOf(a.VendorServiceId, a.Start.Date).FirstOrDefault(s => s.Number == a.SlotNumber).Session;
            return new
            {
                appointmentId = a.AppointmentId, appointmentDate = a.Start.ToString("yyyy-MM-dd HH:mm:ss", Invariant), appointmentDay = a.Start.DayOfWeek.ToString(),
                appointmentDuration = offer?.Duration ?? "", appointmentStartTime = Clock(a.Start), appointmentEndTime = Clock(a.End), appointmentStatus = list,
                actualPrice = offer?.ActualPrice, offeringPrice = offer?.Price, cancellationRemark = a.Remark, categoryId = category?.Id ?? 0, categoryName = category?.Name,
                contactNum = vendor?.ContactNum, eventTypeId = ev?.EventTypeId ?? 0, feedbackStatus = a.Feedback, feedbackStatusMessage = a.Feedback,
                isDailySchedule = a.IsDailySchedule, offerDesc = offer?.Description, offerId = a.OfferId, offerName = session?.Description ?? offer?.Name, personalNote = a.Details,
                serviceCategoryName = a.IsDailySchedule ? category?.Name ?? "" : vendor?.Name, serviceId = vendor?.ServiceId, serviceName = ev?.Name ?? vendor?.Name,
                serviceTypeId = vendor?.ServiceTypeId ?? 0, slotNumber = a.SlotNumber.ToString(Invariant), vendorId = vendor?.VendorId,
                rescheduledTime = a.Rescheduled ? a.RescheduledStart.ToString("yyyy-MM-dd HH:mm:ss", Invariant) : "", vendorRescheduled = a.Rescheduled, likes = a.Liked
            };
        }

        static object IssueJson(Store store, HttpRequest request, Issue i)
        {
            var task = store.IssueTasks.FirstOrDefault(t => t.TaskId == i.TaskId && t.AssetId == i.AssetId);
            return new
            {
                serviceLocation = i.Location, issueId = i.IssueId, issueStatusDesc = i.History, statusShow = Store.IssueStatusText(i.Status), issueImage = ImageUrl(request, i.ImageName),
                reportedBy = store.FindUser(i.Wwid)?.DisplayName, issueStatus = i.Status, reportedThrough = i.ReportedThrough, createdDate = i.Created.ToString("yyyy-MM-dd HH:mm:ss", Invariant),
                issueTitle = i.Title, vendorServiceId = i.VendorServiceId, issueDescription = i.Description, assetId = i.AssetId, taskName = task?.TaskName, taskId = i.TaskId,
                requestId = $"SR{i.IssueId:D5}", issueType = i.IssueType
            };
        }

        // The app posts multipart form data: "data" (its JSON model) and, when there is a photo, "file".
        static async Task<(JObject Data, byte[] File)> Multipart(HttpRequest request)
        {
            var form = await request.ReadFormAsync();
            var data = string.IsNullOrWhiteSpace(form["data"]) ? new JObject() : JObject.Parse(form["data"]);
            if (form.Files["file"] is not IFormFile upload) return (data, null);
            using var stream = new MemoryStream();
            await upload.CopyToAsync(stream);
            return (data, stream.ToArray());
        }

        static string SaveImage(Store store, string prefix, byte[] bytes)
        {
            var name = $"{prefix}-{store.ServiceImages.Count + 1}.png";
            store.ServiceImages[name] = bytes;
            return name;
        }

        // Likes and comments on a service appointment (type "Cs"); must be the user's own past, accepted appointment.
        static JObject Feedback(Store store, JObject body, bool like)
        {
            int.TryParse(body.Str("id"), out var id);
            lock (store.Gate)
            {
                var a = store.SvcAppointments.FirstOrDefault(x => x.AppointmentId == id && string.Equals(x.Wwid, body.Str("wwid"), StringComparison.OrdinalIgnoreCase));
                var text = body.Str("comments")?.Trim();
                string error = a == null ? "Appointment not found" : Store.ListOf(a, Now(body.Str("currentTime"))) != "previous" ? "Only past appointments take feedback"
                    : !like && string.IsNullOrEmpty(text) ? "Comment is empty" : null;
                if (error == null && like) a.Liked = body.Str("status") is "1" or "true" or "True";
                if (error == null && !like) (a.Feedback, a.FeedbackDate) = (text, DateTime.Now);
                body["message"] = error ?? "Success";
            }
            return body;
        }

        public static void Map(WebApplication app, Store store)
        {
            store.LoadServices(Path.Combine(AppContext.BaseDirectory, "Services.json"));
            // Home card 4 (special offers): the building's special offers, as getServiceCategoriesForMobile serves them.
            store.CardContent[4] = (user, buildingId) => JObject.FromObject(new
            {
                tData = store.SpecialOffers(buildingId).Select(x => new { text1 = x.Offer.Name, text2 = x.Offer.Description, Image = x.Offer.Images.FirstOrDefault() ?? "", value = x.Offer.Price, value1 = x.Offer.ActualPrice })
            });

            // saveFeedbackLike / saveFeedbackComment are shared with the food part (FoodAndEntertainment.cs); the services' ones carry type "Cs" and are answered here.
            app.Use(async (context, next) =>
            {
                var request = context.Request;
                if (HttpMethods.IsPost(request.Method) && (request.Path == Api + "saveFeedbackLike" || request.Path == Api + "saveFeedbackComment"))
                {
                    request.EnableBuffering();
                    string text;
                    using (var reader = new StreamReader(request.Body, leaveOpen: true)) text = await reader.ReadToEndAsync();
                    request.Body.Position = 0;
                    var body = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
                    if (string.Equals(body.Str("type"), "Cs", StringComparison.OrdinalIgnoreCase))
                    {
                        await Store.Reply(Feedback(store, body, request.Path == Api + "saveFeedbackLike")).ExecuteAsync(context);
                        return;
                    }
                }
                await next();
            });

            app.MapGet("/iBemsServices/serviceImages/{name}", (string name) =>
            {
                lock (store.Gate) return store.ServiceImages.TryGetValue(name, out var bytes) ? Results.File(bytes, "image/png") : Results.NotFound();
            });

            app.MapGet(Api + "serviceCategories", (int buildingId = 0) =>
            {
                lock (store.Gate) return Store.Reply(new
                {
                    response = new
                    {
                        data = store.SvcVendors.Where(v => v.BuildingId == buildingId && !v.IsEventHost).Select(v => new
                        {
                            serviceCategoryName = v.Name, vendorImageURL = v.Image, vendorServiceId = v.Id, serviceTypeId = v.ServiceTypeId,
                            likesCount = (v.Likes + store.SvcAppointments.Count(a => a.VendorServiceId == v.Id && a.Liked)).ToString(Invariant)
                        }).ToList()
                    }
                });
            });

            // Special offers (discountOfferStatus 1) of the building's services: grouped by service and sub-category, or flat for "view all".
            app.MapGet(Api + "getServiceCategoriesForMobile", (bool isForViewAll = false, int buildingId = 0, int limit = 20, int offset = 0) =>
            {
                lock (store.Gate)
                {
                    var specials = store.SpecialOffers(buildingId);
                    if (isForViewAll)
                        return Store.Reply(new
                        {
                            data = new[]
                            {
                                new
                                {
                                    specialOfferInfo = specials.Skip(offset).Take(limit).Select(x => new
                                    {
                                        offerName = x.Offer.Name, trendingSubCategoryOverview = x.Category.Overview, offerImage = x.Offer.Images, offerActualPrice = x.Offer.ActualPrice,
                                        vendorId = int.Parse(x.Vendor.VendorId, Invariant), serviceName = x.Vendor.Name, offeringDuration = x.Offer.Duration,
                                        trendingSubCategoryName = x.Category.Name, offeringPrice = x.Offer.Price, isTimeSlotAvailable = x.Vendor.SlotMinutes > 0,
                                        trendingSubCategoryId = x.Category.Id, offerId = x.Offer.OfferId, discountOfferDuration = x.Offer.DiscountOfferDuration,
                                        discountOfferId = x.Offer.DiscountOfferId, discountOfferRecurrence = x.Offer.DiscountOfferRecurrence,
                                        serviceId = int.Parse(x.Vendor.ServiceId, Invariant), discountOfferStatus = x.Offer.DiscountOfferStatus
                                    }).ToList()
                                }
                            }
                        });
                    return Store.Reply(new
                    {
                        data = specials.GroupBy(x => x.Vendor).Select(g => new
                        {
                            vendorServiceId = g.Key.Id, serviceCategoryName = g.Key.Name, isTimeSlotAvailable = g.Key.SlotMinutes > 0,
                            serviceSubCategoryInfo = g.GroupBy(x => x.Category).Select(c => new
                            {
                                trendingSubCategoryOverview = c.Key.Overview, trendingSubCategoryId = c.Key.Id, trendingSubCategoryName = c.Key.Name,
                                trendingSubCategoryOfferList = c.Select(x => OfferJson(store, x.Offer)).ToList()
                            }).ToList()
                        }).ToList()
                    });
                }
            });

            app.MapGet(Api + "serviceSubCategories", (string vendorServiceId = null) =>
            {
                lock (store.Gate) return Store.Reply(new
                {
                    data = store.SvcSubCategories.Where(s => s.VendorServiceId == vendorServiceId)
                        .Select(s => new { serviceSubCategoryName = s.Name, serviceSubCategoryId = s.Id.ToString(Invariant), serviceSubCategoryimg = s.Images }).ToList()
                });
            });

            app.MapGet(Api + "trendingViewOffers", (string vendorServiceId = null, int categoryId = 0) =>
            {
                lock (store.Gate)
                {
                    var category = store.SvcSubCategories.FirstOrDefault(s => s.Id == categoryId && s.VendorServiceId == vendorServiceId);
                    var vendor = store.FindVendor(vendorServiceId);
                    return Store.Reply(new
                    {
                        isTimeSlotAvailable = vendor != null && (vendor.SlotMinutes > 0 || vendor.IsEventHost),
                        data = category == null ? new object[0] : new object[]
                        {
                            new
                            {
                                trendingSubCategoryName = category.Name, trendingSubCategoryOverview = category.Overview, trendingSubCategoryImages = category.Images,
                                trendingSubCategoryServiceIncluded = category.Included,
                                trendingSubCategoryOfferList = store.SvcOffers.Where(o => o.SubCategoryId == category.Id).Select(o => OfferJson(store, o)).ToList()
                            }
                        }
                    });
                }
            });

            app.MapGet(Api + "overviewInfo", (string vendorServiceId = null, string currentTime = null) =>
            {
                var now = Now(currentTime);
                lock (store.Gate)
                {
                    var v = store.FindVendor(vendorServiceId);
                    if (v == null) return Store.Reply(new { data = (object)null });
                    var open = now.Date + TimeSpan.Parse(v.Open, Invariant);
                    var close = now.Date + TimeSpan.Parse(v.Close, Invariant);
                    bool isOpen = store.ClosedDay(v.BuildingId, now) == null && now >= open && now < close;
                    var left = close - now;
                    return Store.Reply(new
                    {
                        data = new
                        {
                            serviceHours = v.Hours.Select(h => new { days = h.Days, workingHour = h.WorkingHour, slotTimes = v.SlotMinutes > 0 ? $"{v.SlotMinutes} min" : "", dateTimestamp = "" }).ToList(),
                            overviewOwnerMail = v.OwnerMail, overviewOwnerPhone = v.ContactNum, overviewAboutUs = v.AboutUs, overViewServiceHrsStatus = isOpen ? "Open now" : "Closed",
                            overviewOwnerShopLoc = v.ShopLocation, overviewImg = v.Images, overviewServiceHrsLeft = isOpen ? $"Closes in {(int)left.TotalHours} h {left.Minutes} min" : "",
                            overviewOwnerName = v.OwnerName, overviewOwnerImg = v.OwnerImg, colorCode = isOpen ? "#7AB800" : "#C4262E",
                            holidayList = store.SvcHolidays.Where(h => h.BuildingId == v.BuildingId && h.Date >= now.Date).Select(h => HolidayJson(h.Remark, h.Date)).ToList()
                        }
                    });
                }
            });

            app.MapGet(Api + "appointmentRatingDetails", (string vendorServiceId = null) =>
            {
                lock (store.Gate)
                {
                    var v = store.FindVendor(vendorServiceId);
                    var rated = store.SvcAppointments.Where(a => a.VendorServiceId == vendorServiceId).ToList();
                    var comments = rated.Where(a => !string.IsNullOrEmpty(a.Feedback)).OrderByDescending(a => a.FeedbackDate).ToList();
                    return Store.Reply(new
                    {
                        data = new[]
                        {
                            new
                            {
                                Userfeedbacks = comments.Select(a => new
                                {
                                    feedback = store.SvcOffers.FirstOrDefault(o => o.OfferId == a.OfferId)?.Name, description = a.Feedback, dispName = store.FindUser(a.Wwid)?.DisplayName,
                                    feedbackDate = a.FeedbackDate.ToString("yyyy-MM-dd", Invariant), feedbackTime = Clock(a.FeedbackDate)
                                }).ToList(),
                                feedbackCount = comments.Count.ToString(Invariant), likes = ((v?.Likes ?? 0) + rated.Count(a => a.Liked)).ToString(Invariant)
                            }
                        }
                    });
                }
            });

            // Pages: offset is the page number the app counts (0, 1, …), limit the page size.
            app.MapGet(Api + "getAppointments", (string wwid = null, string appointType = "upcoming", int limit = 20, int offset = 0, string currentTime = null) =>
            {
                var now = Now(currentTime);
                var list = appointType?.Trim().ToLowerInvariant();
                lock (store.Gate)
                {
                    var mine = store.SvcAppointments.Where(a => string.Equals(a.Wwid, wwid, StringComparison.OrdinalIgnoreCase) && Store.ListOf(a, now) == list);
                    mine = list == "upcoming" ? mine.OrderBy(a => a.Start) : mine.OrderByDescending(a => a.Start);
                    var result = new JObject();
                    result[list ?? "upcoming"] = JArray.FromObject(mine.Skip(offset * limit).Take(limit).Select(a => AppointmentJson(store, a, list)).ToList(), JsonSerializer.Create(Store.ReplySettings));
                    return Store.Reply(result);
                }
            });

            // Free slots of a service (eventType empty) or sessions of an event, each day from fromDate to toDate. A held slot has isSlotAvailable 0, except an event session the user holds (shown as booked).
            app.MapGet(Api + "availableSlots", (string vendorServiceId = null, string wwid = null, string fromDate = null, string toDate = null, string eventType = null, string currentTime = null) =>
            {
                var now = Now(currentTime);
                var from = Date(fromDate) ?? now.Date;
                var to = Date(toDate) ?? from;
                lock (store.Gate)
                {
                    var vendor = store.FindVendor(vendorServiceId);
                    var ev = string.IsNullOrEmpty(eventType) ? null : store.FindEvent(vendorServiceId);
                    var days = new JArray();
                    for (var day = from; vendor != null && day <= to && day <= from.AddDays(31); day = day.AddDays(1))
                    {
                        var closed = store.ClosedDay(vendor.BuildingId, day);
                        var slots = store.SlotsOf(vendorServiceId, day).Select(s => (s.Number, s.Start, s.End, s.Session,
                            Free: s.Start > now && (store.Bookings(vendorServiceId, s.Start) < store.SlotCapacity(s.Session)
                                || s.Session != null && store.SvcAppointments.Any(a => Store.Holds(a) && a.Wwid == wwid && a.VendorServiceId == vendorServiceId && a.Start == s.Start)))).ToList();
                        var json = JObject.FromObject(new
                        {
                            weekDay = day.DayOfWeek.ToString(), slotDate = day.ToString("yyyy-MM-dd", Invariant),
                            holidayList = closed == null ? new object[0] : new[] { HolidayJson(closed, day) },
                            bookedSessions = ev == null ? new object[0] : store.SvcAppointments.Where(a => Store.Holds(a) && a.Wwid == wwid && a.VendorServiceId == vendorServiceId && a.Start.Date == day)
                                .Select(a => (object)new
                                {
                                    slotStartTime = Clock(a.Start), slotEndTime = Clock(a.End), appointmentId = a.AppointmentId, slotNumber = a.SlotNumber, vendorServiceId = a.VendorServiceId,
                                    offerId = a.OfferId, categoryId = ev.CategoryId, slotDate = day.ToString("yyyy-MM-dd", Invariant), appointmentDate = a.Start.ToString("yyyy-MM-dd HH:mm:ss", Invariant),
                                    description = slots.FirstOrDefault(s => s.Number == a.SlotNumber).Session?.Description
                                }).ToArray()
                        });
                        object Slot((int Number, DateTime Start, DateTime End, SvcSession Session, bool Free) s) => new
                        {
                            isSlotAvailable = s.Free ? 1 : 0, color = s.Free ? "#0071C5" : "#BBBBBB", weekDay = day.DayOfWeek.ToString(), slotNumber = s.Number,
                            timeSlots = ev == null ? Clock(s.Start) : $"{Clock(s.Start)} - {Clock(s.End)}", slotStartTime = Clock(s.Start), slotEndTime = Clock(s.End), slotDate = day.ToString("yyyy-MM-dd", Invariant)
                        };
                        json["timeSlotsList"] = ev == null
                            ? JArray.FromObject(slots.Select(s => Slot(s)).ToList())
                            : JArray.FromObject(slots.Select(s => new { description = s.Session.Description, slotDetails = new[] { Slot(s) } }).ToList());
                        days.Add(json);
                    }
                    return Store.Reply(new JObject { ["data"] = days });
                }
            });

            // A request for a service slot: refused for guests, closed days, past or taken slots.
            app.MapPost(Api + "saveAppointment", async (HttpRequest request, string currentTime) =>
            {
                var body = await Store.Body(request);
                var now = Now(currentTime);
                var user = store.FindUser(body.Str("wwid"));
                var date = Date(body.Str("date"));
                int slot = body.Int("slotNumber");
                lock (store.Gate)
                {
                    var vendor = store.FindVendor(body.Str("vendorServiceId"));
                    var offer = store.SvcOffers.FirstOrDefault(o => o.OfferId == body.Int("offerId"));
                    var time = date == null ? null : store.SlotTime(vendor?.Id, date.Value, slot);
                    string error = user == null ? "User not found" : IsGuest(user) ? "Guests can't book appointments"
                        : vendor == null || vendor.IsEventHost || vendor.SlotMinutes <= 0 ? "Service not found"
                        : offer == null || store.SubCategoryOf(offer)?.VendorServiceId != vendor.Id ? "Offer not found"
                        : date == null ? "Date is not valid" : time == null ? "No such slot on that day"
                        : time.Value.Start <= now ? "The slot has passed" : store.Bookings(vendor.Id, time.Value.Start) > 0 ? "The slot is no longer available" : null;
                    if (error == null)
                    {
                        var a = new SvcAppointment
                        {
                            AppointmentId = store.SvcAppointments.Select(x => x.AppointmentId).DefaultIfEmpty(0).Max() + 1, Wwid = user.Wwid, VendorServiceId = vendor.Id,
                            OfferId = offer.OfferId, SlotNumber = slot, Start = time.Value.Start, End = time.Value.End, Details = body.Str("details") ?? "", ContactNumber = body.Str("contactNumber") ?? ""
                        };
                        store.SvcAppointments.Add(a);
                    }
                    body["data"] = JObject.FromObject(new { code = error == null ? "200" : "400", message = error ?? "Success" });
                    body["message"] = error ?? "Success";
                }
                return Store.Reply(body);
            });

            // Event sessions: all or none (none when the request only cancels); a session is full at its capacity, and a user holds a session once.
            app.MapPost(Api + "saveEventAppointment", async (HttpRequest request, string currentTime) =>
            {
                var body = await Store.Body(request);
                var now = Now(currentTime);
                var user = store.FindUser(body.Str("wwid"));
                var details = body.Field("bookingDetails") as JArray ?? new JArray();
                lock (store.Gate)
                {
                    string error = user == null ? "User not found" : IsGuest(user) ? "Guests can't book events" : null;
                    var toAdd = new List<SvcAppointment>();
                    foreach (JObject d in details.OfType<JObject>())
                    {
                        if (error != null) break;
                        var ev = store.FindEvent(d.Str("vendorServiceId"));
                        var date = Date(d.Str("date"));
                        var slot = ev == null || date == null ? default : store.SlotsOf(ev.VendorServiceId, date.Value).FirstOrDefault(s => s.Number == d.Int("slotNumber"));
                        error = ev == null ? "Event not found" : slot.Session == null ? "No such session on that day" : slot.Start <= now ? "The session has passed"
                            : store.SvcAppointments.Concat(toAdd).Any(a => Store.Holds(a) && a.Wwid == user.Wwid && a.VendorServiceId == ev.VendorServiceId && a.Start == slot.Start) ? "The session is already booked"
                            : store.Bookings(ev.VendorServiceId, slot.Start) >= slot.Session.Capacity ? $"{slot.Session.Description} on {date:dd/MM/yyyy} is full" : null;
                        if (error == null)
                            toAdd.Add(new SvcAppointment
                            {
                                Wwid = user.Wwid, VendorServiceId = ev.VendorServiceId, OfferId = ev.OfferId, SlotNumber = slot.Number, Start = slot.Start, End = slot.End, Status = "A", Details = d.Str("details") ?? ""
                            });
                    }
                    if (error == null)
                        foreach (var a in toAdd)
                        {
                            a.AppointmentId = store.SvcAppointments.Select(x => x.AppointmentId).DefaultIfEmpty(0).Max() + 1;
                            store.SvcAppointments.Add(a);
                        }
                    body["data"] = JObject.FromObject(new { code = error == null ? "200" : "400", message = error ?? "Success" });
                }
                return Store.Reply(body);
            });

            // Cancels the user's own upcoming appointment or event session; the slot is free again.
            app.MapPost(Api + "cancelAppointment", async (HttpRequest request, string currentTime) =>
            {
                var body = await Store.Body(request);
                var now = Now(currentTime);
                lock (store.Gate)
                {
                    var a = store.SvcAppointments.FirstOrDefault(x => x.AppointmentId == body.Int("appointmentId") && string.Equals(x.Wwid, body.Str("wwid"), StringComparison.OrdinalIgnoreCase));
                    string error = a == null ? "Appointment not found" : Store.ListOf(a, now) != "upcoming" ? "Only upcoming appointments can be cancelled" : null;
                    if (error == null) (a.Status, a.Rescheduled) = ("C", false);
                    body["message"] = error ?? "Success";
                }
                return Store.Reply(body);
            });

            // The user accepts the time the vendor moved an appointment to.
            app.MapPost(Api + "userAppointmentApprovalOrReject", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                lock (store.Gate)
                {
                    var a = store.SvcAppointments.FirstOrDefault(x => x.AppointmentId == body.Int("id") && string.Equals(x.Wwid, body.Str("wwid"), StringComparison.OrdinalIgnoreCase));
                    string error = a == null ? "Appointment not found" : !a.Rescheduled || !Store.Holds(a) ? "The appointment was not rescheduled" : null;
                    if (error == null)
                    {
                        var date = a.RescheduledStart.Date;
                        var slot = store.SlotsOf(a.VendorServiceId, date).First(s => s.Start == a.RescheduledStart);
                        (a.Start, a.End, a.SlotNumber, a.Status, a.Rescheduled) = (slot.Start, slot.End, slot.Number, "A", false);
                    }
                    body["response"] = Response(error == null ? 200 : 404, error ?? "Success");
                }
                return Store.Reply(body);
            });

            // The user rejects the vendor's new time (appointmentStatus R): the appointment moves to "rejected" and both slots are free.
            app.MapPost(Api + "updateAppointmentStatus", (HttpRequest request, int appointmentId = 0, string appointmentStatus = null, string appointmentComment = null) =>
            {
                var user = store.FindUser(request.Headers["wwid"]);
                lock (store.Gate)
                {
                    var a = store.SvcAppointments.FirstOrDefault(x => x.AppointmentId == appointmentId && (user == null || x.Wwid == user.Wwid));
                    string error = a == null ? "Appointment not found" : appointmentStatus != "R" ? "Unknown status" : !a.Rescheduled || !Store.Holds(a) ? "The appointment was not rescheduled" : null;
                    if (error == null) (a.Status, a.Rescheduled, a.Remark) = ("R", false, string.IsNullOrWhiteSpace(appointmentComment) ? "You rejected the new time" : appointmentComment);
                    return Store.Reply(new { id = appointmentId, appointmentStatus, response = Response(error == null ? 200 : 404, error ?? "Success") });
                }
            });

            // A daily-schedule request (e.g. dry cleaning) with its photo, for a service without time slots.
            app.MapPost(Api + "saveDailyOrWeeklySchedule", async (HttpRequest request, string currentTime) =>
            {
                var (body, file) = await Multipart(request);
                var now = Now(currentTime);
                var user = store.FindUser(body.Str("wwid"));
                lock (store.Gate)
                {
                    var vendor = store.FindVendor(body.Str("vendorServiceId"));
                    var offer = store.SvcOffers.FirstOrDefault(o => o.OfferId == body.Int("offerId"));
                    string error = user == null ? "User not found" : IsGuest(user) ? "Guests can't book appointments" : vendor == null || vendor.ServiceTypeId != 2 ? "Service not found"
                        : offer != null && store.SubCategoryOf(offer)?.VendorServiceId != vendor.Id ? "Offer not found" : file == null ? "A photo is required" : null;
                    if (error == null)
                        store.SvcAppointments.Add(new SvcAppointment
                        {
                            AppointmentId = store.SvcAppointments.Select(x => x.AppointmentId).DefaultIfEmpty(0).Max() + 1, Wwid = user.Wwid, VendorServiceId = vendor.Id,
                            OfferId = offer?.OfferId ?? 0, Start = now.AddDays(2), End = now.AddDays(2), IsDailySchedule = true, Details = body.Str("details") ?? "",
                            ImageName = SaveImage(store, "schedule", file)
                        });
                    body["data"] = JObject.FromObject(new { code = error == null ? 200 : 400, message = error ?? "Success" });
                }
                return Store.Reply(body);
            });

            app.MapGet(Api + "eventsList", (HttpRequest request, string currentTime = null) =>
            {
                var now = Now(currentTime);
                int.TryParse(request.Headers["buildingId"], out var buildingId);
                lock (store.Gate) return Store.Reply(new
                {
                    response = new
                    {
                        code = 200, message = "Success",
                        data = store.SvcEvents.Select(e => (Event: e, Vendor: store.FindVendor(e.VendorServiceId)))
                            .Where(x => x.Event.To >= now.Date && x.Vendor != null && (buildingId == 0 || x.Vendor.BuildingId == buildingId)).OrderBy(x => x.Event.DisplayOrder).Select(x => new
                            {
                                fromDate = x.Event.From.ToString("dd-MM-yyyy", Invariant), toDate = x.Event.To.ToString("dd-MM-yyyy", Invariant), eventTypeId = x.Event.EventTypeId,
                                eventImage = x.Event.Image, lineInformation = x.Event.LineInformation, isSingleEvent = x.Event.IsSingleEvent, displayOrder = x.Event.DisplayOrder,
                                vendorServiceId = x.Event.VendorServiceId, eventTypeName = x.Event.TypeName, offerId = x.Event.OfferId, serviceName = x.Event.Name,
                                categoryId = x.Event.CategoryId, eventLocation = x.Event.Location, eventStarted = x.Event.From <= now.Date, isSessionRestricted = x.Event.IsSessionRestricted
                            }).ToList()
                    }
                });
            });

            app.MapGet(Api + "issueTypeListForMobile", () =>
            {
                lock (store.Gate) return Store.Reply(new { response = Response(200, "Success", store.IssueTypes.Select(t => new { id = t.Id, issueType = t.Name, image = t.Image }).ToList()) });
            });

            app.MapGet(Api + "issueTaskListForIssueType", (int issueType = 0) =>
            {
                lock (store.Gate)
                {
                    var tasks = store.IssueTasks.Where(t => t.IssueType == issueType).Select(t => new { issueType = t.IssueType, assetId = t.AssetId, assetName = t.AssetName, taskName = t.TaskName, id = t.Id, taskId = t.TaskId }).ToList();
                    return Store.Reply(new { response = tasks.Count > 0 ? Response(200, "Success", tasks) : Response(404, "Unknown issue type") });
                }
            });

            // open True: the user's requests not closed yet; False: the closed ones.
            app.MapGet(Api + "reportissue/user/{wwid}/{open}", (HttpRequest request, string wwid, string open) =>
            {
                bool wantOpen = bool.TryParse(open, out var o) && o;
                lock (store.Gate)
                {
                    var issues = store.Issues.Where(i => string.Equals(i.Wwid, wwid, StringComparison.OrdinalIgnoreCase) && (i.Status != "C") == wantOpen)
                        .OrderByDescending(i => i.Created).Select(i => IssueJson(store, request, i)).ToList();
                    return Store.Reply(new { response = issues.Count > 0 ? Response(200, "Success", issues) : Response(204, "No requests found") });
                }
            });

            // issueId -1 makes a request; a known issueId edits the user's own one. The task must belong to the issue type; a new photo replaces the old, issueImgExists false drops it.
            app.MapPost(Api + "createOrEditReportIssue", async (HttpRequest request, string currentTime) =>
            {
                var (body, file) = await Multipart(request);
                var user = store.FindUser(body.Str("wwid"));
                string description = body.Str("description")?.Trim(), location = body.Str("serviceLocation")?.Trim();
                int issueId = body.Int("issueId");
                lock (store.Gate)
                {
                    var issue = issueId == -1 ? null : store.Issues.FirstOrDefault(i => i.IssueId == issueId && i.Wwid == user?.Wwid);
                    var task = store.IssueTasks.FirstOrDefault(t => t.TaskId == body.Str("taskId") && t.AssetId == body.Str("assetId"))
                        ?? store.IssueTasks.FirstOrDefault(t => t.TaskName == body.Str("taskId") && t.IssueType == (issue?.IssueType ?? body.Int("issueType")));
                    if (task == null && issue != null) task = store.IssueTasks.FirstOrDefault(t => t.TaskId == issue.TaskId && t.AssetId == issue.AssetId);
                    string error = user == null ? "User not found" : issueId != -1 && issue == null ? "Request not found"
                        : task == null ? "Choose what the issue is about" : string.IsNullOrEmpty(description) ? "Description is required"
                        : string.IsNullOrEmpty(location) ? "Location is required" : null;
                    if (error == null)
                    {
                        if (issue == null)
                        {
                            store.Issues.Add(issue = new Issue { IssueId = store.Issues.Select(i => i.IssueId).DefaultIfEmpty(0).Max() + 1, Wwid = user.Wwid, Created = Now(currentTime), ReportedThrough = body.Str("issueFrom") });
                            issue.History.Add($"Open {issue.Created:yyyy-MM-dd HH:mm}");
                        }
                        (issue.IssueType, issue.TaskId, issue.AssetId, issue.Title, issue.Description, issue.Location) = (task.IssueType, task.TaskId, task.AssetId, body.Str("issueTitle") ?? "", description, location);
                        if (file != null) issue.ImageName = SaveImage(store, $"issue{issue.IssueId}", file);
                        else if (body.Field("issueImgExists")?.Type == JTokenType.Boolean && !(bool)body.Field("issueImgExists")) issue.ImageName = null;
                        body["issueId"] = issue.IssueId;
                    }
                    body["response"] = Response(error == null ? 200 : 400, error ?? "Success", error == null ? new List<object> { issue.IssueId } : null);
                }
                return Store.Reply(body);
            });

            // Only the reporter (the wwid header the app sends) may delete, and only a request still open.
            app.MapPost(Api + "deleteReportIssue", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(request.Headers["wwid"]);
                lock (store.Gate)
                {
                    var issue = store.Issues.FirstOrDefault(i => i.IssueId == body.Int("issueId") && i.Wwid == user?.Wwid);
                    string error = issue == null ? "Request not found" : issue.Status == "C" ? "A closed request can't be deleted" : null;
                    if (error == null) store.Issues.Remove(issue);
                    body["response"] = Response(error == null ? 200 : 404, error ?? "Success");
                }
                return Store.Reply(body);
            });
        }
    }
}
