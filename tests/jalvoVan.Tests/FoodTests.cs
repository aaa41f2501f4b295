// Food & dining home (issue 16, jobs 1 and 2): today's specials and popular food by restaurant from the server, a restaurant's menu of the day, a dish's nutrition and comments.
using jalvoVan.Backend;
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class FoodTests
    {
        static readonly string[] LogInTestUser =
        {
            "type user test.user@jalvovan.example", "tap Login", "wait", "type Password Test@123", "tap Login", "wait", "answer Allow",
        };

        static readonly string[] Onboard =
        {
            "tap row Israel", "tap Check_Icon.png", "tap row IR4", "tap Check_Icon.png", "tap Proceed",
            "tap button", "tap button #2", "tap I agree", "wait",
        };

        static string ScreenAfter(string output, string command)
        {
            int start = output.IndexOf("\n> " + command + "\n", StringComparison.Ordinal) + 1;
            int end = output.IndexOf("\n> ", start + 1, StringComparison.Ordinal);
            return output.Substring(start, end - start);
        }

        [Fact]
        public async Task TheHomeShowsTodaysSpecialsAndPopularFoodAndADishShowsItsNutritionAndComments()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInTestUser.Concat(Onboard).Concat(new[]
            {
                "menu", "tap Food and dining", "wait", "tap Remind me later", "tap Mushroom ravioli", "wait", "tap 1 comments", "wait",
            }).ToArray());

            // No preferences stored yet: the popup offers to set them, and "Remind me later" leaves the home.
            Assert.Contains("--- popup SetFoodPreferencePopup ---", ScreenAfter(output, "tap Food and dining"));
            Assert.DoesNotContain(app.Store.FoodPreferences, p => p.Wwid == "10000001" && p.Status);
            var home = ScreenAfter(output, "tap Remind me later");
            Assert.Contains("=== FoodAndEntertainmentHomePage", home);
            Assert.DoesNotContain("--- popup", home);

            // Today's specials and popular food are those of IR4's restaurants in the server's menus of today.
            var restaurants = app.Store.FoodRestaurants.Where(r => r.BuildingId == 4).ToList();
            var menus = app.Store.FoodMenus.Where(m => m.DayOffset == 0 && restaurants.Any(r => r.VendorId == m.VendorId)).ToList();
            string Title(int id) => app.Store.FoodDishes.Single(d => d.Id == id).Title;
            int specials = home.IndexOf("Today's specials"), popular = home.IndexOf("Popular food");
            Assert.True(specials >= 0 && popular > specials);
            foreach (var restaurant in restaurants)
                Assert.Contains("* " + restaurant.Name, home);
            foreach (var menu in menus)
            {
                foreach (var id in menu.SpecialIds)
                    Assert.Contains("(" + Title(id) + ")", home.Substring(specials, popular - specials));
                foreach (var id in menu.DishIds)
                    Assert.Contains("(" + Title(id) + ")", home.Substring(popular));
            }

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
            foreach (var comment in comments)
            {
                Assert.Contains(comment.Text, feedback);
                Assert.Contains(comment.Date.ToString("yyyy'/'MM'/'dd"), feedback);
            }
            Assert.DoesNotContain("[error]", output);

            // A restaurant's tab shows its menu of the day from the server, its special marked.
            var meat = AppRun.LastScreen(app.Run(LogInTestUser.Concat(new[]
            {
                "wait", "menu", "tap Food and dining", "wait", "tap Remind me later", "tap row Meat", "wait",
            }).ToArray()));
            Assert.Contains($"<h2>Meat - {DateTime.Today:yyyy-MM-dd}</h2>", meat);
            Assert.Contains("<li>Chicken shawarma (special) - ₪42.00</li>", meat);
        }

        [Fact]
        public async Task AUserWithAPreferenceSetOnTheServerIsNotAskedForPreferences()
        {
            await using var app = await AppRun.StartAsync();
            lock (app.Store.Gate)
            {
                var user = app.Store.FindUser("10000001");
                (user.BuildingId, user.TermsAccepted) = (4, "YES");
                app.Store.FoodPreferences.Add(new FoodPreference { PrefId = app.Store.FoodPreferences.Count + 1, Wwid = user.Wwid, Kind = "dietary", OptionId = "1", Status = true });
            }
            var output = app.Run(LogInTestUser.Concat(new[] { "wait", "menu", "tap Food and dining", "wait" }).ToArray());

            var home = AppRun.LastScreen(output);
            Assert.Contains("=== FoodAndEntertainmentHomePage", home);
            Assert.Contains("Today's specials", home);
            Assert.DoesNotContain("SetFoodPreferencePopup", output);
        }
    }
}
