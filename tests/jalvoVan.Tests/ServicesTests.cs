// Services: the home's categories and offers from the server, a category and an offer opened, the time slots with a taken one left out, the booking form, a booking confirmed, my appointments (each on its card: cancel, a new time accepted and another rejected, the vendor called, previous), feedback written from the Previous tab and a service's feedback and About, an event session booked and cancelled, a service request reported and shown under open ones, an open one edited with a photo and the closed ones listed.
using jalvoVan.Backend;
using SkiaSharp;
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    /// <summary>
    /// Sharing the "app" collection keeps xUnit from running these tests in parallel with other
    /// classes in that collection.
    /// </summary>
    [Collection("app")]
    public class ServicesTests
    {
        /// <summary>
        /// Scripts built on this one log the test user in, onboard it and open Services from the
        /// menu; LogInAndOnboardTestUser comes from AppRun through the static using.
        /// </summary>
        static readonly string[] LogInAndOpenServices = LogInAndOnboardTestUser.Concat(new[] { "menu", "tap Services", "wait" }).ToArray();

        [Fact]
        public async Task ServicesShowTheServersCategoriesAndOffersAndATakenSlotIsNotOffered()
        {
            // await using disposes the app when the test ends, after all of its asserts.
            await using var app = await AppRun.StartAsync();
            // Another employee has taken the barber's first free slot on the first open day of the coming week.
            DateTime day = default, taken = default, free = default;
            // The store is seeded and read under its Gate lock, since the running app may use it
            // at the same time.
            lock (app.Store.Gate)
            {
                // Offsets 1 to 6 are tried in order, and the loop stops after the first day with
                // two unbooked slots, because taken is no longer default there; if no day
                // qualifies, all three stay default.
                for (int offset = 1; offset < 7 && taken == default; offset++)
                {
                    // A slot counts only when Bookings reports zero for its start, so slots
                    // already held in the seeded data are passed over.
                    var slots = app.Store.SlotsOf("11_1", DateTime.Today.AddDays(offset)).Where(s => app.Store.Bookings("11_1", s.Start) == 0).ToList();
                    if (slots.Count < 2) continue;
                    (day, taken, free) = (DateTime.Today.AddDays(offset), slots[0].Start, slots[1].Start);
                    // The appointment is stored directly under another employee's wwid on
                    // slots[0], so the app must hide that time; slots[1] is the one the test
                    // books.
                    app.Store.SvcAppointments.Add(new SvcAppointment { AppointmentId = 9001, Wwid = "10000003", VendorServiceId = "11_1", OfferId = 1001, SlotNumber = slots[0].Number, Start = taken, End = slots[0].End });
                }
            }
            // row is the chosen day's number on the slots screen, its offset plus one: a day three
            // days ahead is row 4. stored keeps the appointment count to prove later that nothing
            // was added.
            int row = (day - DateTime.Today).Days + 1, stored = app.Store.SvcAppointments.Count;
            // Times are written as the screen prints them, e.g. 09:30 AM; the invariant culture
            // keeps AM and PM the same on any machine.
            string at(DateTime t) => t.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);

            var output = app.Run(LogInAndOpenServices.Concat(new[]
            {
                "tap row Barber shop", "wait", "tap Haircut", "wait", "tap mens_cut.png", "wait", "back", "back", "tap Men's haircut", "wait", "tap Show times", "wait",
                $"tap {at(free)} in row {row}", "wait", "tap Check_Icon.png",
            }).ToArray());

            // ScreenAfter takes the screen printed after the named step, here the services home.
            var home = ScreenAfter(output, "tap Services");
            Assert.Contains("=== ServicesHomePage: Workplace services ===", home);
            // Every vendor of building 4 that is not an event host must be listed, while Massage
            // must not; IR4, the building chosen in onboarding, is stored as building 4.
            foreach (var vendor in app.Store.SvcVendors.Where(v => v.BuildingId == 4 && !v.IsEventHost))
                Assert.Contains(vendor.Name, home);
            Assert.DoesNotContain("Massage", home);
            Assert.Contains("* Men's haircut", home);
            Assert.Contains("* Full wash", home);

            // detail is the raw output from the tap on the Barber shop row up to the first back,
            // which covers the category page and its Haircut tab.
            var detail = output.Substring(output.IndexOf("> tap row Barber shop"), output.IndexOf("> back") - output.IndexOf("> tap row Barber shop"));
            Assert.Contains("=== CategorieDetailPage: Barber shop ===", detail);
            Assert.Contains("Haircuts and beard trims on the ground floor.", detail);
            // The tab's discounted offer stands in its special-offers strip as its image's tile, above the other offerings; the tile opens the offer.
            Assert.Contains("Special offers\n     * (mens_cut.png)\n       5) Women's haircut", ScreenAfter(output, "tap Haircut"));
            // The image tile opens the same offer page as the offer's row, showing Men's haircut
            // and its 30 minutes.
            Assert.Contains("=== SpecialOfferDetailPage ===\nMen's haircut\n30 min", ScreenAfter(output, "tap mens_cut.png"));

            var offer = ScreenAfter(output, "tap Men's haircut");
            Assert.Contains("=== SpecialOfferDetailPage ===", offer);
            Assert.Contains("Cut, wash and style.", offer);

            var slotsScreen = ScreenAfter(output, "tap Show times");
            Assert.Contains("=== DateAndTimeSlotPage: Time slots ===", slotsScreen);
            // daySlots runs from the chosen day's row to the next row's number, or to the end when
            // that day is last, so the checks below look at that day alone.
            int dayAt = slotsScreen.IndexOf($"{row}) {day:dd/MM/yyyy}");
            int nextDay = slotsScreen.IndexOf($"  {row + 1}) ", dayAt);
            var daySlots = slotsScreen.Substring(dayAt, (nextDay < 0 ? slotsScreen.Length : nextDay) - dayAt);
            // The taken time must be missing from that day, while the free slot after it is still
            // offered.
            Assert.DoesNotContain($"({at(taken)})", daySlots);
            Assert.Contains($"({at(free)})", daySlots);

            var form = ScreenAfter(output, $"tap {at(free)} in row {row}");
            Assert.Contains("=== BookAppointmentPage: Request appointment ===", form);
            Assert.Contains($"{day:dd/MM/yyyy}, {at(free)}", form);
            // The form shows the offer's price in shekels.
            Assert.Contains("₪40", form);

            // Confirming without a mobile number is refused on the phone; nothing reaches the server.
            Assert.Contains("[toast] Please enter valid mobile number", ScreenAfter(output, "tap Check_Icon.png"));
            lock (app.Store.Gate) Assert.Equal(stored, app.Store.SvcAppointments.Count);
            // Any "[error]" line anywhere in the output fails the test, not only one on the
            // screens checked above.
            Assert.DoesNotContain("[error]", output);
        }

        [Fact]
        public async Task ABookingIsStoredAndMyAppointmentsCancelItAcceptANewTimeAndRejectAnother()
        {
            await using var app = await AppRun.StartAsync();
            // Five free barber slots on one day: the first is booked on the screen, the second holds an appointment the barber moved to the third, the fourth one he moved to the fifth (both ids past a 16-bit number).
            DateTime day;
            // slots holds the day's unbooked barber slots in order; indexes 0 to 4 are used below.
            List<(int Number, DateTime Start, DateTime End, SvcSession Session)> slots;
            SvcAppointment moved, movedAgain, past;
            lock (app.Store.Gate)
            {
                // This is the first of the next six days with five unbooked slots; First throws if
                // there is none, which fails the test.
                day = Enumerable.Range(1, 6).Select(d => DateTime.Today.AddDays(d)).First(d => app.Store.SlotsOf("11_1", d).Count(s => app.Store.Bookings("11_1", s.Start) == 0) >= 5);
                slots = app.Store.SlotsOf("11_1", day).Where(s => app.Store.Bookings("11_1", s.Start) == 0).ToList();
                // moved sits on slots[1] and is offered slots[2]; Accept must move its Start there
                // and clear Rescheduled, as checked at the end.
                moved = new SvcAppointment { AppointmentId = 40002, Wwid = "10000001", VendorServiceId = "11_1", OfferId = 1001, Status = "A", SlotNumber = slots[1].Number, Start = slots[1].Start, End = slots[1].End, Rescheduled = true, RescheduledStart = slots[2].Start };
                // movedAgain is the one rejected: its Status becomes R and its Start stays at
                // slots[3].
                movedAgain = new SvcAppointment { AppointmentId = 40005, Wwid = "10000001", VendorServiceId = "11_1", OfferId = 1003, Status = "A", SlotNumber = slots[3].Number, Start = slots[3].Start, End = slots[3].End, Rescheduled = true, RescheduledStart = slots[4].Start };
                // past lay two days back from 9 to 10, so it appears only on the Previous tab.
                past = new SvcAppointment { AppointmentId = 9003, Wwid = "10000001", VendorServiceId = "11_1", OfferId = 1003, Status = "A", SlotNumber = 2, Start = DateTime.Today.AddDays(-2).AddHours(9), End = DateTime.Today.AddDays(-2).AddHours(10) };
                app.Store.SvcAppointments.AddRange(new[] { moved, movedAgain, past });
            }
            // stamp writes the 24-hour date and time form that the Previous tab prints.
            string stamp(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss");
            string at(DateTime t) => t.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);

            var output = app.Run(LogInAndOpenServices.Concat(new[]
            {
                "tap Men's haircut #2", "wait", "tap Show times", "wait", $"tap {at(slots[0].Start)} in row {(day - DateTime.Today).Days + 1}", "wait",
                "type entry 0501234567", "tap Check_Icon.png", "wait", "tap Accept", "wait", "tap Reject", "wait", "tap Cancel in row 1", "tap Cancel it", "wait", "tap call in row 1", "tap Previous", "wait",
            }).ToArray());

            // The services home's card shows my first upcoming appointment (its offer first, so the special offer is the second "Men's haircut").
            Assert.Contains("Upcoming appointments (1/2)\n     Men's haircut\n     Barber shop", ScreenAfter(output, "tap Services"));
            // Confirming with the number typed sends the booking, and the app then opens the
            // Upcoming tab.
            var upcoming = ScreenAfter(output, "tap Check_Icon.png");
            Assert.Contains("[toast] Request sent successfully", upcoming);
            Assert.Contains("=== UpcomingAppointments: Upcoming ===", upcoming);
            // Each appointment's card: status, time and date, category, offer, duration and price, and what can be done with it.
            Assert.Contains($"  1) upcoming\n     {at(slots[0].Start).TrimStart('0')}\n     {day.ToString("dd MMM yyyy", System.Globalization.CultureInfo.InvariantCulture)}\n     Barber shop\n     Men's haircut\n     30 min\n     ₪40\n     (Cancel)\n     (call)\n  2) upcoming", upcoming);
            // The card that offers a new time prints it as date and time, with Reject before
            // Accept.
            Assert.Contains($"Rescheduled time:\n     {slots[2].Start.ToString("dd/MM/yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture)}\n     (Reject)\n     (Accept)", upcoming);
            // The toast texts are matched exactly as the app shows them.
            Assert.Contains("[toast] Appointment reject success", ScreenAfter(output, "tap Accept"));
            Assert.Contains("[toast] Appointmentrejectedsuccessfully", ScreenAfter(output, "tap Reject"));
            Assert.Contains("[toast] Appointment cancelled", ScreenAfter(output, "tap Cancel it"));
            // The call button hands the vendor's number to the launcher as a tel link.
            Assert.Contains("[launcher] open tel://97235550101", ScreenAfter(output, "tap call in row 1"));
            var previous = ScreenAfter(output, "tap Previous");
            Assert.Contains("=== PreviousAppointments: Previous ===", previous);
            Assert.Contains(stamp(past.Start), previous);
            lock (app.Store.Gate)
            {
                // Single proves the test user has exactly one appointment at slots[0]; row 1 is
                // this booking, so its Cancel left it with status C next to the typed number.
                var booked = app.Store.SvcAppointments.Single(a => a.Wwid == "10000001" && a.Start == slots[0].Start);
                Assert.Equal(("C", "0501234567"), (booked.Status, booked.ContactNumber));
                // The accepted appointment now starts at the offered time and is no longer marked
                // rescheduled.
                Assert.Equal((slots[2].Start, false), (moved.Start, moved.Rescheduled));
                Assert.Equal(("R", slots[3].Start), (movedAgain.Status, movedAgain.Start));
            }
            Assert.DoesNotContain("[error]", output);
        }

        [Fact]
        public async Task AServicesFeedbackAndAboutComeFromTheServer()
        {
            await using var app = await AppRun.StartAsync();
            SvcVendor barber;
            SvcAppointment trim;
            lock (app.Store.Gate)
            {
                // barber is read under the lock so that its About fields can be compared with the
                // page later.
                barber = app.Store.FindVendor("11_1");
                // Single throws unless exactly one appointment has id 4; this seeded one is the
                // beard trim whose Feedback is checked below.
                trim = app.Store.SvcAppointments.Single(a => a.AppointmentId == 4);
                // This past appointment belongs to the test user and already has feedback, so the
                // feedback page lists more than Dana's entry.
                app.Store.SvcAppointments.Add(new SvcAppointment { AppointmentId = 9004, Wwid = "10000001", VendorServiceId = "11_1", OfferId = 1001, Status = "A", Start = DateTime.Today.AddDays(-1).AddHours(9), Feedback = "Best shave in town", FeedbackDate = DateTime.Today });
            }

            // Dana writes feedback on her past beard trim from the Previous tab of My appointments (the page's second button sends it);
            // on the services home her upcoming appointment at the barber's comes first, so the category is the second "Barber shop" row.
            var output = app.Run(MyCarTests.LogInDana.Concat(new[]
            {
                "tap My appointments", "wait", "tap Previous", "wait", "tap Feedback in row 2", "wait", "type editor Tidy beard, thank you", "tap button #2", "wait",
                "menu", "tap Services", "wait", "tap row Barber shop #2", "wait", "tap more_icon.png", "tap activePosts", "wait", "back", "tap more_icon.png", "tap inactiveposts", "wait",
            }).ToArray());

            Assert.Contains("=== PostFeedbackPage", ScreenAfter(output, "tap Feedback in row 2"));
            Assert.Contains("[toast] Feedback posted successfully", ScreenAfter(output, "tap button #2"));
            // The text typed on the page is now stored on the seeded appointment itself.
            lock (app.Store.Gate) Assert.Equal("Tidy beard, thank you", trim.Feedback);
            var feedback = ScreenAfter(output, "tap activePosts");
            Assert.Contains("=== FeedBackPage: Feedback ===", feedback);
            // Each feedback entry prints the writer's name, surname first, above its text.
            Assert.Contains("Levi Dana\n     Tidy beard, thank you", feedback);
            Assert.Contains("Tester Tal\n     Best shave in town", feedback);
            Assert.Contains("Great cut, thanks", feedback);
            var about = ScreenAfter(output, "tap inactiveposts");
            Assert.Contains("=== AboutUsPage: About us ===", about);
            // Each of the vendor's About fields from the store must appear on the page.
            foreach (var shown in new[] { barber.AboutUs, barber.ShopLocation, barber.OwnerName, barber.ContactNum })
                Assert.Contains(shown, about);
            Assert.DoesNotContain("[error]", output);
        }

        [Fact]
        public async Task AnEventSessionIsBookedAndCancelled()
        {
            await using var app = await AppRun.StartAsync();

            var output = app.Run(LogInAndOpenServices.Concat(new[]
            {
                "tap View all #2", "wait", "tap See available time slots in row 1", "wait", "tap 10:00 AM - 11:00 AM #1", "wait",
                "tap Check_Icon.png", "wait", "tap Check_Icon.png", "wait", "tap Cancel", "tap Cancel it", "wait",
                // booked again, then cancelled by leaving it out of the choice
                "menu", "tap Services", "wait", "tap View all #2", "wait", "tap See available time slots in row 1", "wait", "tap 10:00 AM - 11:00 AM #1", "wait",
                "tap Check_Icon.png", "wait", "tap Check_Icon.png", "wait",
                "menu", "tap Services", "wait", "tap View all #2", "wait", "tap See available time slots in row 1", "wait", "tap 10:00 AM - 11:00 AM #1", "wait",
                "tap Check_Icon.png", "wait", "tap Check_Icon.png", "wait",
            }).ToArray());

            Assert.Contains("  1) Wellness week\n     IR4 auditorium\n     (See available time slots)\n  2) Family day", ScreenAfter(output, "tap View all #2"));
            SvcAppointment session;
            lock (app.Store.Gate)
            {
                // Event sessions are the user's appointments whose VendorServiceId names an event;
                // both bookings are left in the store, each with status C.
                var sessions = app.Store.SvcAppointments.Where(a => a.Wwid == "10000001" && app.Store.FindEvent(a.VendorServiceId) != null).ToList();
                Assert.Equal(2, sessions.Count);
                session = sessions[0];
                Assert.Equal(("Wellness week", "C", "C"), (app.Store.FindEvent(session.VendorServiceId).Name, session.Status, sessions[1].Status));
            }
            // An event session's card shows its time, date and session, without price or category.
            var booked = ScreensAfter(output, "tap Check_Icon.png")[3];
            Assert.Contains("[toast] Request sent successfully", booked);
            Assert.Contains($"  1) upcoming\n     10:00 AM\n     {session.Start.ToString("dd MMM yyyy", System.Globalization.CultureInfo.InvariantCulture)}\n     Morning yoga\n     (Cancel)", booked);
            Assert.Contains("[toast] Event cancelled", ScreenAfter(output, "tap Cancel it"));
            // Of the six Check_Icon taps, this screen comes after the last one, the choice that no
            // longer includes the session.
            Assert.Contains("No upcoming appointments", ScreenAfter(output, "tap Check_Icon.png"));
            Assert.DoesNotContain("[error]", output);
        }

        [Fact]
        public async Task AServiceRequestIsReportedAndShownUnderOpenOnes()
        {
            await using var app = await AppRun.StartAsync();

            // The first two types leave the location and description empty, so that screen shows
            // their hints.
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "tap Service requests", "wait", "tap Facilities", "wait", "type IssueLocationLabel", "type descriptionEntry",
                "type titleEntry Flickering lights", "type IssueLocationLabel Floor 2 east",
                "type descriptionEntry The lights flicker all day", "tap row Lighting", "wait", "tap Check_Icon", "wait",
                "tap EditBtn", "wait", "type descriptionEntry The lights flicker all day long", "tap Check_Icon", "wait",
            }).ToArray());

            // Left empty, the location and description show their hints; filled, their floating labels instead.
            Assert.Contains("[IssueLocationLabel: ]\nService request empty location\n[descriptionEntry: ]\nDescription cannot be empty", ScreenAfter(output, "type descriptionEntry"));
            var filled = ScreenAfter(output, "type descriptionEntry The lights flicker all day");
            Assert.Contains("Title\n[titleEntry: Flickering lights]", filled);
            Assert.Contains("Issue location\n[IssueLocationLabel: Floor 2 east]\nService request description\n[descriptionEntry: The lights flicker all day]\n", filled);
            // Index 0 is the screen after the first Check_Icon tap, the one that sends the new
            // request.
            var open = ScreensAfter(output, "tap Check_Icon")[0];
            Assert.Contains("[toast] Service request created successfully", open);
            Assert.Contains("=== MyLoggedIssuesOpenPage: Open ===", open);
            // The open list names a request by its description, not by its title.
            Assert.Contains("  1) The lights flicker all day", open);
            lock (app.Store.Gate)
            {
                // The issue is found by user and location after the whole run, so its description
                // is already the edited one and its status is still N.
                var issue = app.Store.Issues.Single(i => i.Wwid == "10000001" && i.Location == "Floor 2 east");
                Assert.Equal(("The lights flicker all day long", "N"), (issue.Description, issue.Status));
                // The id is zero-padded to five digits, so issue 9101 shows as #SR09101.
                Assert.Contains($"#SR{issue.IssueId:00000}", open);
            }
            // A text-only edit enables the send tick, and is sent.
            Assert.Contains("(Check_Icon) disabled", ScreenAfter(output, "tap EditBtn"));
            Assert.DoesNotContain("(Check_Icon) disabled", ScreenAfter(output, "type descriptionEntry The lights flicker all day long"));
            Assert.Contains("[toast] Service request successful", ScreenAfter(output, "tap Check_Icon"));
            Assert.DoesNotContain("[error]", output);
        }

        [Fact]
        public async Task AnOpenRequestIsEditedWithAPhotoAndTheClosedOnesAreListed()
        {
            await using var app = await AppRun.StartAsync();
            // The chair request is stored directly, created a day ago, with a task and asset id
            // that the edit must keep.
            var chair = new Issue { IssueId = 9101, Wwid = "10000001", IssueType = 1, TaskId = "T-103", AssetId = "A-13", Title = "Wobbly chair", Description = "My chair wobbles", Location = "IR4 2.05", Created = DateTime.Now.AddDays(-1) };
            lock (app.Store.Gate) app.Store.Issues.Add(chair);
            // The camera hands over a photo; the edited request is then deleted from the open ones.
            var output = app.RunWithPhoto(600, 800, LogInAndOnboardTestUser.Concat(new[]
            {
                "tap Service requests", "wait", "tap Open", "wait", "tap EditBtn", "wait", "type descriptionEntry My chair wobbles and squeaks",
                "tap Take photo", "wait", "tap Check_Icon", "wait", "tap Closed", "wait", "tap Open", "wait", "tap DeleteBtn", "tap Proceed", "wait",
            }).ToArray());

            var edited = ScreenAfter(output, "tap Check_Icon");
            Assert.Contains("[toast] Service request successful", edited);
            Assert.Contains("  1) My chair wobbles and squeaks\n     Status\n     N\n     Request id\n     #SR09101", edited);
            lock (app.Store.Gate)
            {
                // The edit changed the description but left the task id as it was.
                Assert.Equal(("My chair wobbles and squeaks", "T-103"), (chair.Description, chair.TaskId));
                // The uploaded image is stored under the issue's ImageName, and SKBitmap.Decode
                // gives null for bytes that are not a readable picture.
                Assert.NotNull(SKBitmap.Decode(app.Store.ServiceImages[chair.ImageName]));
            }
            // The Closed tab lists a seeded request whose status is C.
            Assert.Contains("  1) Wi-Fi drops on floor 4\n     Status\n     C", ScreenAfter(output, "tap Closed"));
            // DeleteBtn asks for confirmation first, offering Cancel and Proceed.
            Assert.Contains("Are you sure\n(Cancel)\n(Proceed)", ScreenAfter(output, "tap DeleteBtn"));
            var deleted = ScreenAfter(output, "tap Proceed");
            Assert.Contains("[toast] Issue deleted", deleted);
            Assert.DoesNotContain("My chair wobbles", deleted);
            // The chair object itself has been removed from the store's list.
            lock (app.Store.Gate) Assert.DoesNotContain(chair, app.Store.Issues);
            Assert.DoesNotContain("[error]", output);
        }
    }
}
