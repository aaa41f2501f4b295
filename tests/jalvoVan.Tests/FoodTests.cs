// Food & dining: today's specials and popular food by restaurant from the server, a restaurant's menu of the day in place of the home's lists and the Home tab bringing them back, today's restaurant choice stored and counted in the lunch groups, a dish's nutrition and comments; preferences and reminders kept by the server (reopened from the menu), my orders with a like and feedback, the automatic snack order made and changed.
using jalvoVan.Backend;
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class FoodTests
    {
        /// <summary>
        /// One run opens the food home, dismisses the preference popup, opens a dish and then its
        /// comments; a second run on the same store visits a restaurant's tab and makes today's
        /// choice.
        /// </summary>
        [Fact]
        public async Task TheHomeShowsTodaysSpecialsAndPopularFoodAndADishShowsItsNutritionAndComments()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap Food and dining", "wait", "tap Remind me later", "tap Mushroom ravioli", "wait", "tap 1 comments", "wait",
            }).ToArray());

            // No preferences stored yet: the popup offers to set them, and "Remind me later" leaves the home.
            Assert.Contains("--- popup SetFoodPreferencePopup ---", ScreenAfter(output, "tap Food and dining"));
            // The popup appears because the store has no active preference for the test user.
            Assert.DoesNotContain(app.Store.FoodPreferences, p => p.Wwid == "10000001" && p.Status);
            var home = ScreenAfter(output, "tap Remind me later");
            Assert.Contains("=== FoodAndEntertainmentHomePage", home);
            Assert.DoesNotContain("--- popup", home);

            // Today's specials and popular food are those of IR4's restaurants in the server's menus of today.
            var restaurants = app.Store.FoodRestaurants.Where(r => r.BuildingId == 4).ToList();
            // Only the day-offset-0 menus whose vendor is one of building 4's restaurants are
            // expected on the home.
            var menus = app.Store.FoodMenus.Where(m => m.DayOffset == 0 && restaurants.Any(r => r.VendorId == m.VendorId)).ToList();
            // Single throws when the store has no dish with the id, or two, failing the test
            // there.
            string Title(int id) => app.Store.FoodDishes.Single(d => d.Id == id).Title;
            // Both headings must be found with specials first, so the slice between them holds
            // only the specials and the rest only the popular food; a missing heading gives -1 and
            // fails here, before Substring runs.
            int specials = home.IndexOf("Today's specials"), popular = home.IndexOf("Popular food");
            Assert.True(specials >= 0 && popular > specials);
            foreach (var restaurant in restaurants)
                Assert.Contains("* " + restaurant.Name, home);
            foreach (var menu in menus)
            {
                // A menu's special dishes must be in the specials slice and its regular dishes in
                // the popular slice, each title in parentheses.
                foreach (var id in menu.SpecialIds)
                    Assert.Contains("(" + Title(id) + ")", home.Substring(specials, popular - specials));
                foreach (var id in menu.DishIds)
                    Assert.Contains("(" + Title(id) + ")", home.Substring(popular));
            }

            // The dish page must show the store's description, its nutrition titles and its
            // ingredients joined by commas, its like count and its comment count.
            var dish = app.Store.FoodDishes.Single(d => d.Title == "Mushroom ravioli");
            var detail = ScreenAfter(output, "tap Mushroom ravioli");
            Assert.Contains("=== FoodAndDiningDetailPage: Mushroom ravioli ===", detail);
            Assert.Contains(dish.Description, detail);
            Assert.Contains(string.Join(",", dish.Nutrition.Select(n => n.Title)), detail);
            Assert.Contains(string.Join(",", dish.Ingredients), detail);
            Assert.Contains($"{dish.Likes} likes", detail);
            var comments = app.Store.FoodComments.Where(c => c.DishId == dish.Id).ToList();
            Assert.Contains($"({comments.Count} comments)", detail);

            var feedback = AppRun.LastScreen(output);
            Assert.Contains("=== FoodAndDiningFeedbackPage: Comments ===", feedback);
            // Every stored comment of the dish is on the comments page with its date as
            // yyyy/MM/dd; the quoted slashes stay slashes under any culture.
            foreach (var comment in comments)
            {
                Assert.Contains(comment.Text, feedback);
                Assert.Contains(comment.Date.ToString("yyyy'/'MM'/'dd"), feedback);
            }
            Assert.DoesNotContain("[error]", output);

            // A restaurant's tab shows its menu of the day from the server, its special marked, in place of the home's lists; the Home tab brings them back.
            // Then today's restaurant choice, which the app offers from 07:00 to 14:00 on Israel's working days (Sunday to Thursday), by the phone's clock:
            // Meat at 12:30 is stored and counted in the user's lunch groups; at other times the choice isn't offered.
            var now = DateTime.Now;
            // Fridays and Saturdays, and hours before 7 or from 14 on, close the choice; for
            // example, Sunday at 13:59 is open and Sunday at 14:00 is closed.
            bool choiceOpen = now.DayOfWeek != DayOfWeek.Friday && now.DayOfWeek != DayOfWeek.Saturday && now.Hour >= 7 && now.Hour < 14;
            // LogInTestUser is enough here, since the first run onboarded the user in the same
            // store.
            output = app.Run(LogInTestUser.Concat(new[]
            {
                "menu", "tap Food and dining", "wait", "tap Remind me later", "tap row Meat", "wait", "tap row Home", "wait",
                "tap row Lunch groups title", "wait", "tap Meat in row 6", "slide slider 45", "tap Share choice with group", "wait",
            }).ToArray());
            var meat = ScreenAfter(output, "tap row Meat");
            // The tab's content is HTML: a heading with today's date and the special marked in its
            // list item, with no home lists and no xxxx text.
            Assert.Contains($"<h2>Meat - {DateTime.Today:yyyy-MM-dd}</h2>", meat);
            Assert.Contains("<li>Chicken shawarma (special) - ₪42.00</li>", meat);
            Assert.DoesNotContain("Today's specials", meat);
            Assert.DoesNotContain("xxxx", meat);
            var back = ScreenAfter(output, "tap row Home");
            // Back on Home, the specials slice again holds the ravioli, and the restaurant's
            // heading is gone.
            Assert.Contains("(Mushroom ravioli)", back.Substring(back.IndexOf("Today's specials"), back.IndexOf("Popular food") - back.IndexOf("Today's specials")));
            Assert.DoesNotContain("<h2>Meat", back);
            var chosen = ScreenAfter(output, "tap Share choice with group");
            // When the choice is closed, the run's tap finds no matching control and the output
            // says so.
            if (!choiceOpen)
                Assert.Contains("nothing matches 'Share choice with group'", chosen);
            else
            {
                Assert.Contains("[toast] You have set restaurant choice", chosen);
                // The chosen time is shown beside the slider's value of 45.
                Assert.Contains("12:30:00 PM\n     [slider: 45]", chosen);
                // Floor 3 lunch: a member had chosen Meat; now two have.
                Assert.Contains("* Floor 3 lunch\n     (3)\n     * 0\n     * 2\n     * 0", chosen);
                lock (app.Store.Gate)
                {
                    // The store keeps one choice for the user, with category 2, time 12:30 and
                    // today's date.
                    var choice = app.Store.RestaurantChoices.Single(c => c.Wwid == "10000001");
                    Assert.Equal((2, "12:30", DateTime.Today), (choice.CategoryId, choice.Time, choice.Date));
                }
            }
            Assert.DoesNotContain("[error]", output);
        }

        [Fact]
        public async Task AUserWithAPreferenceSetOnTheServerIsNotAskedForPreferences()
        {
            // Seeding an active dietary preference, building 4 and accepted terms lets
            // LogInTestUser open the food home straight away, and the popup must not appear
            // anywhere in the output.
            await using var app = await AppRun.StartAsync();
            lock (app.Store.Gate)
            {
                var user = app.Store.FindUser("10000001");
                (user.BuildingId, user.TermsAccepted) = (4, "YES");
                app.Store.FoodPreferences.Add(new FoodPreference { PrefId = app.Store.FoodPreferences.Count + 1, Wwid = user.Wwid, Kind = "dietary", OptionId = "1", Status = true });
            }
            var output = app.Run(LogInTestUser.Concat(new[] { "menu", "tap Food and dining", "wait" }).ToArray());

            var home = AppRun.LastScreen(output);
            Assert.Contains("=== FoodAndEntertainmentHomePage", home);
            Assert.Contains("Today's specials", home);
            Assert.DoesNotContain("SetFoodPreferencePopup", output);
        }

        [Fact]
        public async Task PreferencesAndTheRestaurantReminderAreKeptAndTheLunchReminderIsSetAndDisabled()
        {
            await using var app = await AppRun.StartAsync();
            // Sets two preference switches, sets the lunch reminder to 12:30 and then tries 15:00,
            // sets the restaurant reminder to 09:00, disables the lunch reminder through its
            // popup, proceeds, then reopens the page from the menu.
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap Food and dining", "wait", "tap Set now", "wait", "toggle switch", "wait", "toggle switch #5", "wait",
                "toggle reminderSwitch", "tap 12:00:00 PM", "time TimePickerPicker 12:30", "wait", "tap 12:30:00 PM", "time TimePickerPicker 15:00", "wait",
                "toggle notificationSwitch", "tap 12:00:00 PM", "time notificationTimePicker 09:00", "wait",
                "toggle reminderSwitch", "tap Proceed", "wait", "show", "menu", "tap Food preferences", "wait",
            }).ToArray());

            Assert.Contains("[toast] Lunch time reminder set", ScreenAfter(output, "time TimePickerPicker 12:30"));
            // 15:00 is refused with the LunchReminderTimeFrame toast, and the picker stays at
            // 12:30.
            var late = ScreenAfter(output, "time TimePickerPicker 15:00");
            Assert.Contains("[toast] " + jalvoVan.Core.Resources.AppResources.LunchReminderTimeFrame, late);
            Assert.Contains("* 12:30:00 PM", late);
            Assert.Contains("* 9:00:00 AM", ScreenAfter(output, "time notificationTimePicker 09:00"));
            // Turning reminderSwitch off the second time raises DisableReminderPopUp, and the
            // screen after proceeding shows it off and notificationSwitch on.
            Assert.Contains("--- popup DisableReminderPopUp ---", output);
            var screen = ScreenAfter(output, "show");
            Assert.Contains("[ ] reminderSwitch", screen);
            Assert.Contains("[x] notificationSwitch", screen);
            // The menu's Food preferences reopens the page with the saved choices.
            var reopened = AppRun.LastScreen(output);
            Assert.Contains("=== FoodPreferencesPage", reopened);
            Assert.Contains("[ ] reminderSwitch", reopened);
            Assert.Contains("[x] notificationSwitch", reopened);
            Assert.Contains("* 9:00:00 AM", reopened);

            lock (app.Store.Gate)
            {
                // Row rebuilds an option's name, description and switch state as rendered, so each
                // option's row shows whether the server kept it on.
                string Row(FoodOption option, bool on) => $"{option.Name}\n     {option.Desc}\n     [{(on ? "x" : " ")}] switch";
                Assert.Contains(Row(app.Store.FoodDietaryOptions[0], true), reopened);
                Assert.Contains(Row(app.Store.FoodDietaryOptions[1], false), reopened);
                Assert.Contains(Row(app.Store.FoodKitchenOptions[1], true), reopened);
                Assert.Contains(Row(app.Store.FoodKitchenOptions[0], false), reopened);
                // The stored active preferences must be exactly the first dietary option and the
                // second kitchen option, ordered by kind so that dietary comes first.
                var chosen = app.Store.FoodPreferences.Where(p => p.Wwid == "10000001" && p.Status).Select(p => (p.Kind, p.OptionId)).ToList();
                Assert.Equal(new[] { ("dietary", app.Store.FoodDietaryOptions[0].Id), ("kitchen", app.Store.FoodKitchenOptions[1].Id) }, chosen.OrderBy(p => p.Kind));
                // The disabled lunch reminder leaves no entry, while the restaurant reminder is
                // kept at 09:00.
                Assert.False(app.Store.LunchReminders.ContainsKey("10000001"));
                Assert.Equal(new TimeSpan(9, 0, 0), app.Store.RestaurantReminders["10000001"]);
            }
        }

        [Fact]
        public async Task APreviousOrderIsLikedAndGetsFeedback()
        {
            await using var app = await AppRun.StartAsync();
            // Opens the previous orders, likes the only one and leaves feedback on it.
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap My orders", "wait", "tap Previous", "wait", "tap Like", "wait", "tap Feedback", "wait", "type editor Great noodles", "tap Done", "wait",
            }).ToArray());

            var order = app.Store.FoodOrders.Single(o => o.Wwid == "10000001");
            // The previous tab shows the order's date and its Delivered status from the store.
            Assert.Contains("=== ContentPage: Previous ===\n  1) " + order.Date.ToString("yyyy-MM-dd") + "\n     Delivered", ScreenAfter(output, "tap Previous"));
            Assert.Contains("=== PostFeedbackFoodAndDiningPage", ScreenAfter(output, "tap Feedback"));
            Assert.Contains("Delivered\n     ₪39.00\n     Great noodles", AppRun.LastScreen(output));
            // The like and the comment are stored on the order, and the comment also joins the
            // food comments under its order id.
            Assert.Equal((1, "Great noodles"), (order.LikeStatus, order.Comments));
            Assert.Contains(app.Store.FoodComments, c => c.OrderId == order.OrderId && c.Text == "Great noodles");
        }

        [Fact]
        public async Task TheAutomaticSnackOrderIsSavedAndChanged()
        {
            await using var app = await AppRun.StartAsync();
            // The first run enables the automatic order, picks Cappuccino and sets 10:30; the
            // second run reopens it and changes only the snack.
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap Automatic snack order", "wait", "toggle reminderSwitch", "tap Select snack", "wait", "tap row Cappuccino",
                "tap End", "time orderTimePicker 10:30", "tap Set order", "wait",
            }).ToArray());
            Assert.Contains("[toast] Automatic order set", ScreenAfter(output, "tap Set order"));
            var order = Assert.Single(app.Store.SnackOrders, o => o.Wwid == "10000001");
            Assert.Equal((4, new TimeSpan(10, 30, 0), 1), (order.SnackId, order.Time, order.AutoOrderEnable));

            output = app.Run(LogInTestUser.Concat(new[]
            {
                "menu", "tap Automatic snack order", "wait", "tap Cappuccino", "wait", "tap row Fruit salad", "tap Set order", "wait",
            }).ToArray());
            // Reopening shows the saved switch, snack and time, read back from the server.
            var kept = ScreenAfter(output, "tap Automatic snack order");
            Assert.Contains("[x] reminderSwitch", kept);
            Assert.Contains("* Cappuccino", kept);
            Assert.Contains("* 10:30:00 AM", kept);
            order = Assert.Single(app.Store.SnackOrders, o => o.Wwid == "10000001");
            // Changing the snack keeps the one order row and its 10:30 time, now with snack 1.
            Assert.Equal((1, new TimeSpan(10, 30, 0)), (order.SnackId, order.Time));
        }
    }
}
