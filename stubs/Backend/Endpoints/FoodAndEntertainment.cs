// Stand-in for the iBemsServices backend: part 005's food and entertainment endpoints (restaurants, menus, preferences, reminders, orders, snacks, guest vouchers, lunch groups) and the special-food and restaurant-occupancy cards.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using ZXing;

namespace jalvoVan.Backend
{
    public class FoodOccupancy { public long Visits; public string Color, Seats; }
    public class FoodRestaurant { public string VendorId, Name, Logo; public int CategoryId, BuildingId; public List<FoodOccupancy> ServiceOccupancy = new(), DiningOccupancy = new(); }
    public class FoodNutrition { public string Type, Title; }
    public class FoodDish
    {
        public int Id, CategoryId, SubCategoryId, Likes;
        public string SubCategoryName, Title, Type, Price, Description, ImageUrl = "";
        public List<string> Ingredients = new(); public List<FoodNutrition> Nutrition = new();
    }
    public class FoodMenu { public string VendorId; public int DayOffset; public DateTime Date; public List<int> DishIds = new(), SpecialIds = new(); }
    public class FoodComment { public int DishId, OrderId, DaysAgo; public string Wwid, Text; public DateTime Date; }
    public class FoodOption { public string Id, Name, Desc; }
    public class FoodPreference { public int PrefId; public string Wwid, Kind, OptionId; public bool Status; }
    public class FoodOrderItem { public int DishId, Quantity; }
    public class FoodOrder { public int OrderId, DayOffset, LikeStatus; public string Wwid, VendorId, PickupTime, Comments = ""; public DateTime Date; public List<FoodOrderItem> Items = new(); }
    public class EatingGroup { public int GroupId; public string GroupName, GroupAdmin, GroupImage = ""; public List<string> Members = new(); }
    public class RestaurantChoice { public string Wwid, Time; public int CategoryId, DayOffset; public DateTime Date; }
    public class Snack { public int SnackId; public string SnackName; }
    public class SnackOrder { public int OrderId, SnackId, AutoOrderEnable, OrderStatus; public string Wwid; public TimeSpan Time; }
    public class GuestVoucher { public int Id, DayOffset; public string HostEmailId, GuestName, GuestEmailId, GuestType, Time, Barcode; public DateTime Date; }
    public class FoodOrderHours { public string From, Until; }

    public partial class Store
    {
        public FoodOrderHours FoodOrderHours = new() { From = "07:00", Until = "11:00" };
        public string GuestVoucherCutoff = "14:00";
        public List<FoodRestaurant> FoodRestaurants = new();
        public List<FoodDish> FoodDishes = new();
        public List<FoodMenu> FoodMenus = new();
        public List<FoodComment> FoodComments = new();
        public List<FoodOption> FoodDietaryOptions = new(), FoodKitchenOptions = new();
        public List<FoodPreference> FoodPreferences = new();
        public List<FoodOrder> FoodOrders = new();
        public List<EatingGroup> EatingGroups = new();
        public List<RestaurantChoice> RestaurantChoices = new();
        public List<Snack> Snacks = new();
        public List<SnackOrder> SnackOrders = new();
        public List<GuestVoucher> GuestVouchers = new();
        // Per user (wwid): the lunch reminder and the restaurant-choice reminder times.
        [JsonIgnore] public readonly Dictionary<string, TimeSpan> LunchReminders = new(StringComparer.OrdinalIgnoreCase), RestaurantReminders = new(StringComparer.OrdinalIgnoreCase);

        public void LoadFoodAndEntertainment(string path)
        {
            JsonConvert.PopulateObject(File.ReadAllText(path), this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            var today = DateTime.Today;
            foreach (var m in FoodMenus) m.Date = today.AddDays(m.DayOffset);
            foreach (var c in FoodComments) c.Date = DateTime.Now.AddDays(-c.DaysAgo);
            foreach (var o in FoodOrders) o.Date = today.AddDays(o.DayOffset) + TimeSpan.Parse(o.PickupTime, CultureInfo.InvariantCulture);
            foreach (var c in RestaurantChoices) c.Date = today.AddDays(c.DayOffset);
            foreach (var v in GuestVouchers) { v.Date = today.AddDays(v.DayOffset) + TimeSpan.Parse(v.Time, CultureInfo.InvariantCulture); v.Barcode ??= VoucherBarcode(v); }
            for (int i = 0; i < FoodPreferences.Count; i++) FoodPreferences[i].PrefId = i + 1;
        }

        public static string VoucherBarcode(GuestVoucher v) => $"GV{v.Date:yyMMdd}{v.Id:D6}";

        public static bool IsGuestUser(User u) => u.Role == "guest" || u.EmployeeType == "GST";

        // Today's menu of a restaurant: its dishes (and specials) for the date.
        public FoodMenu MenuOf(string vendorId, DateTime date) => FoodMenus.FirstOrDefault(m => m.VendorId == vendorId && m.Date == date.Date);

        public IEnumerable<(FoodRestaurant Restaurant, FoodMenu Menu)> MenusOf(int buildingId, DateTime date) =>
            FoodRestaurants.Where(r => r.BuildingId == buildingId).Select(r => (r, MenuOf(r.VendorId, date))).Where(x => x.Item2 != null && x.Item2.DishIds.Count > 0);

        public string FoodCategoryName(int categoryId) => FoodRestaurants.FirstOrDefault(r => r.CategoryId == categoryId)?.Name;

        // Likes: the dish's own count plus every liked order that had it.
        public int DishLikes(FoodDish d) => d.Likes + FoodOrders.Count(o => o.LikeStatus == 1 && o.Items.Any(i => i.DishId == d.Id));

        public JObject DishJson(FoodDish d)
        {
            var restaurant = FoodCategoryName(d.CategoryId);
            var likes = DishLikes(d).ToString();
            return JObject.FromObject(new
            {
                foodDinType = d.Type, foodDinFoodTitle = d.Title, foodDinCategory = restaurant, foodDinLikes = likes, likes,
                foodDinComments = FoodComments.Count(c => c.DishId == d.Id), foodDinFoodId = d.Id, foodDinFoodPrice = d.Price, foodDinVendorSerName = restaurant,
                foodDinSubCategoryName = d.SubCategoryName, foodDinFoodImageUrl = d.ImageUrl, foodDinSubCategoryID = d.SubCategoryId, foodDinFoodDiscription = d.Description,
                foodDinIngredients = d.Ingredients, foodDinNutrition = d.Nutrition.Select(n => new { foodDinType = n.Type, foodDinFoodTitle = n.Title })
            });
        }

        // Food can be ordered by employees (not guests) of a building with a menu today, on its working days, within the order hours.
        public bool CanOrderFood(User user, int buildingId, DateTime now)
        {
            var building = FindBuilding(buildingId);
            return user != null && !user.Blocked && !IsGuestUser(user) && building != null && !building.Weekends.Contains(now.DayOfWeek.ToString())
                && MenusOf(buildingId, now).Any() && now.TimeOfDay >= TimeSpan.Parse(FoodOrderHours.From) && now.TimeOfDay < TimeSpan.Parse(FoodOrderHours.Until);
        }

        // The user's row for each preference option, made (off) the first time it is listed, so each row has a prefId to save by.
        public List<FoodPreference> PreferencesOf(string wwid, string kind, List<FoodOption> options) => options.Select(o =>
        {
            var pref = FoodPreferences.FirstOrDefault(p => p.Wwid == wwid && p.Kind == kind && p.OptionId == o.Id);
            if (pref == null) FoodPreferences.Add(pref = new FoodPreference { PrefId = FoodPreferences.Count + 1, Wwid = wwid, Kind = kind, OptionId = o.Id });
            return pref;
        }).ToList();
    }

    public static class FoodAndEntertainment
    {
        const string Api = "/iBemsServices/api/";
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        // The app sends its own clock as currentTime ("yyyy-MM-dd HH:mm:ss"); "today" follows it.
        static DateTime Now(string currentTime) =>
            DateTime.TryParseExact(currentTime?.Split('.')[0], "yyyy-MM-dd HH:mm:ss", Invariant, DateTimeStyles.None, out var t) ? t : DateTime.Now;

        static bool TryTime(string text, out TimeSpan time)
        {
            var ok = DateTime.TryParseExact(text?.Trim(), new[] { "HH:mm:ss", "HH:mm", "h:mm:ss tt", "hh:mm:ss tt", "h:mm tt" }, Invariant, DateTimeStyles.None, out var t);
            time = t.TimeOfDay;
            return ok;
        }

        static string Clock12(TimeSpan time) => DateTime.Today.Add(time).ToString("hh:mm:ss tt", Invariant);
        static object Status(int code, string message) => new { code, data = new List<string>(), message };
        static JObject Reminder(TimeSpan? time) => JObject.FromObject(new { code = 200, message = "Success", data = time == null ? new object[0] : new object[] { new { reminderTime = Clock12(time.Value) } } });
        static bool IsOn(string status) => status != null && (status == "1" || status.Equals("true", StringComparison.OrdinalIgnoreCase));

        public static void Map(WebApplication app, Store store)
        {
            store.LoadFoodAndEntertainment(Path.Combine(AppContext.BaseDirectory, "FoodAndEntertainment.json"));
            store.CardContent[3] = (user, buildingId) =>
            {
                var now = DateTime.Now;
                var specials = store.MenusOf(buildingId, now).SelectMany(x => x.Menu.SpecialIds).Select(id => store.FoodDishes.FirstOrDefault(d => d.Id == id)).Where(d => d != null).ToList();
                return specials.Count == 0 ? null : JObject.FromObject(new
                {
                    tData = specials.Select(d => new { text1 = d.Title, text2 = store.FoodCategoryName(d.CategoryId), image = d.ImageUrl, value = d.Price, likes = store.DishLikes(d).ToString() })
                });
            };
            // Home card 13 (restaurant occupancy): each restaurant of the building with its dining and service areas' occupancy now.
            store.CardContent[13] = (user, buildingId) =>
            {
                var restaurants = store.FoodRestaurants.Where(r => r.BuildingId == buildingId && r.DiningOccupancy.Count > 0 && r.ServiceOccupancy.Count > 0).ToList();
                return restaurants.Count == 0 ? null : JObject.FromObject(new
                {
                    tData = restaurants.Select(r => new
                    {
                        slot = r.Name, diningAreaPercent = r.DiningOccupancy[0].Visits, serviceAreaPercent = r.ServiceOccupancy[0].Visits,
                        diningAreacolor = r.DiningOccupancy[0].Color, serviceAreacolor = r.ServiceOccupancy[0].Color
                    })
                });
            };

            app.MapGet(Api + "getCampusFoodAndDiningCategories", (int buildingId = 0) =>
            {
                lock (store.Gate) return Store.Reply(new
                {
                    code = 200, message = "Success",
                    data = store.FoodRestaurants.Where(r => r.BuildingId == buildingId).Select(r => new { foodDinSerCategory = r.Name, foodDinSerVenderId = r.VendorId }).ToList()
                });
            });

            app.MapGet(Api + "foodDinHomePage", (string wwid = null, int buildingId = 0, string currentTime = null) =>
            {
                var now = Now(currentTime);
                var user = store.FindUser(wwid);
                lock (store.Gate)
                {
                    var menus = store.MenusOf(buildingId, now).ToList();
                    var building = store.FindBuilding(buildingId);
                    bool canOrder = store.CanOrderFood(user, buildingId, now);
                    JObject Dish(int id) => store.DishJson(store.FoodDishes.First(d => d.Id == id));
                    return Store.Reply(new
                    {
                        specialFoodData = menus.SelectMany(x => x.Menu.SpecialIds).Select(Dish).ToList(),
                        popularFoodData = menus.Select(x => new
                        {
                            categoryName = x.Restaurant.Name,
                            categoryItems = new[] { x.Menu.DishIds.Select(id => store.FoodDishes.First(d => d.Id == id)).OrderByDescending(store.DishLikes).Take(5).Select(d => store.DishJson(d)).ToList() }
                        }).ToList(),
                        foodPreferenceSet = user != null && store.FoodPreferences.Any(p => p.Wwid == user.Wwid && p.Status),
                        resturantChoiceVisible = building != null && !building.Weekends.Contains(now.DayOfWeek.ToString()) && now.Hour >= 7 && now.Hour < 14,
                        orderAlert = canOrder || user == null || Store.IsGuestUser(user) || menus.Count == 0 ? "" : $"Food orders are taken from {store.FoodOrderHours.From} to {store.FoodOrderHours.Until} on working days",
                        isvalid = canOrder,
                        homePageDataAvailable = menus.Count > 0
                    });
                }
            });

            app.MapGet(Api + "getResturantDetails", (string vendorCategoryId = null) =>
            {
                lock (store.Gate)
                {
                    var r = store.FoodRestaurants.FirstOrDefault(x => x.VendorId == vendorCategoryId);
                    var menu = r == null ? null : store.MenuOf(r.VendorId, DateTime.Now);
                    if (menu == null) return Store.Reply(new { response = new { code = 404, data = new object[0], message = "No data available" } });
                    var currency = store.FindBuilding(r.BuildingId)?.CurrencySymbol;
                    var rows = menu.DishIds.Select(id => store.FoodDishes.First(d => d.Id == id))
                        .Select(d => $"<li>{System.Net.WebUtility.HtmlEncode(d.Title)}{(menu.SpecialIds.Contains(d.Id) ? " (special)" : "")} - {currency}{d.Price}</li>");
                    return Store.Reply(new
                    {
                        response = new
                        {
                            code = 200, message = "Success",
                            data = new[] { new
                            {
                                restaurantLogo = r.Logo, restaurantName = r.Name, foodItemTemplate = $"<h2>{r.Name} - {menu.Date:yyyy-MM-dd}</h2><ul>{string.Concat(rows)}</ul>",
                                ocuupancy = new object[] { new { serviceOcuupancy = r.ServiceOccupancy }, new { diningOcuupancy = r.DiningOccupancy } }
                            } }
                        }
                    });
                }
            });

            app.MapGet(Api + "getFoodBasedonCategory", (string categoryVendorId = null, string currentTime = null) =>
            {
                lock (store.Gate)
                {
                    var menu = store.MenuOf(categoryVendorId, Now(currentTime));
                    if (menu == null) return Store.Reply(new { specialFood = new object[0], subCategory = new object[0], code = "404", message = "No data available", data = new string[0] });
                    var dishes = menu.DishIds.Select(id => store.FoodDishes.First(d => d.Id == id)).ToList();
                    return Store.Reply(new
                    {
                        specialFood = menu.SpecialIds.Select(id => store.DishJson(store.FoodDishes.First(d => d.Id == id))).ToList(),
                        subCategory = dishes.GroupBy(d => d.SubCategoryId).Select(g => new { foodDinCategoryID = g.First().CategoryId, foodDinSubCategoryID = g.Key, foodDinSubCategory = g.First().SubCategoryName }).ToList(),
                        code = "200", message = "", data = new string[0]
                    });
                }
            });

            app.MapGet(Api + "campusSubCategoryFoods/{vendorId}/{subCategoryId:int}", (string vendorId, int subCategoryId, string currentTime = null) =>
            {
                lock (store.Gate)
                {
                    var menu = store.MenuOf(vendorId, Now(currentTime));
                    return Store.Reply(new
                    {
                        data = (menu?.DishIds ?? new List<int>()).Select(id => store.FoodDishes.First(d => d.Id == id)).Where(d => d.SubCategoryId == subCategoryId).Select(store.DishJson).ToList()
                    });
                }
            });

            app.MapGet(Api + "getFeedbackInfo", (string foodItem = null, int limit = 50, int offset = 0) =>
            {
                lock (store.Gate) return Store.Reply(new
                {
                    data = store.FoodComments.Where(c => store.FoodDishes.Any(d => d.Id == c.DishId && string.Equals(d.Title, foodItem?.Trim(), StringComparison.OrdinalIgnoreCase)))
                        .OrderByDescending(c => c.Date).Skip(offset).Take(limit)
                        .Select(c => new { comments = c.Text, user = store.FindUser(c.Wwid)?.DisplayName ?? c.Wwid, feedBackDate = c.Date.ToString("yyyy-MM-dd HH:mm:ss", Invariant) }).ToList()
                });
            });

            app.MapGet(Api + "loadFoodPrefByWwid", (string wwid = null) =>
            {
                var user = store.FindUser(wwid);
                if (user == null) return Store.Reply(new { code = 404, message = "User not found", data = new object[0] });
                lock (store.Gate)
                {
                    var dietary = store.PreferencesOf(user.Wwid, "dietary", store.FoodDietaryOptions).Zip(store.FoodDietaryOptions, (p, o) =>
                        new { categoryId = o.Id, desc = o.Desc, prefId = p.PrefId.ToString(), name = o.Name, status = p.Status ? "true" : "false" });
                    var kitchen = store.PreferencesOf(user.Wwid, "kitchen", store.FoodKitchenOptions).Zip(store.FoodKitchenOptions, (p, o) =>
                        new { foodTypeId = o.Id, desc = o.Desc, name = o.Name, prefId = p.PrefId.ToString(), status = p.Status ? "true" : "false" });
                    return Store.Reply(new { code = 200, message = "Success", data = new object[] { new { dietaryPreference = dietary }, new { KitchenPreference = kitchen } } });
                }
            });

            // The app sends the row's prefId (its categoryId/foodTypeId are always empty); a prefId-less row is found by its option id.
            app.MapPost(Api + "saveFoodPreferences", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                lock (store.Gate)
                {
                    FoodPreference pref = null;
                    if (user != null)
                    {
                        pref = int.TryParse(body.Str("prefId"), out var prefId) ? store.FoodPreferences.FirstOrDefault(p => p.PrefId == prefId && p.Wwid == user.Wwid) : null;
                        if (pref == null && !string.IsNullOrEmpty(body.Str("categoryId")))
                            pref = store.PreferencesOf(user.Wwid, "dietary", store.FoodDietaryOptions.Where(o => o.Id == body.Str("categoryId")).ToList()).FirstOrDefault();
                        if (pref == null && !string.IsNullOrEmpty(body.Str("foodTypeId")))
                            pref = store.PreferencesOf(user.Wwid, "kitchen", store.FoodKitchenOptions.Where(o => o.Id == body.Str("foodTypeId")).ToList()).FirstOrDefault();
                    }
                    if (pref != null) pref.Status = IsOn(body.Str("status"));
                    body["prefId"] = pref?.PrefId.ToString() ?? body.Str("prefId");
                    body["message"] = pref != null ? "Success" : user == null ? "User not found" : "Preference not found";
                }
                return Store.Reply(body);
            });

            app.MapPost(Api + "saveLunchReminder", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                bool ok = TryTime(body.Str("time"), out var time) && user != null;
                if (ok) lock (store.Gate) store.LunchReminders[user.Wwid] = time;
                body["message"] = ok ? "Success" : user == null ? "User not found" : "Invalid time";
                return Store.Reply(body);
            });

            app.MapPost(Api + "saveRestaurantChoiceReminder", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                bool ok = TryTime(body.Str("time"), out var time) && user != null;
                if (ok) lock (store.Gate) store.RestaurantReminders[user.Wwid] = time;
                body.Merge(JObject.FromObject(ok ? Status(200, "Restaurant choice reminder set") : Status(400, user == null ? "User not found" : "Invalid time")));
                return Store.Reply(body);
            });

            app.MapGet(Api + "getLunchReminder", (string wwid = null) => { lock (store.Gate) return Store.Reply(Reminder(store.LunchReminders.TryGetValue(wwid ?? "", out var t) ? t : null)); });
            app.MapGet(Api + "getRestuarantReminder", (string wwid = null) => { lock (store.Gate) return Store.Reply(Reminder(store.RestaurantReminders.TryGetValue(wwid ?? "", out var t) ? t : null)); });
            app.MapGet(Api + "inActiveLunchReminder", (string wwid = null) => { lock (store.Gate) return Store.Reply(store.LunchReminders.Remove(wwid ?? "") ? Status(200, "Success") : Status(404, "No active lunch reminder")); });
            app.MapGet(Api + "inActiveRestaurantReminder", (string wwid = null) => { lock (store.Gate) return Store.Reply(store.RestaurantReminders.Remove(wwid ?? "") ? Status(200, "Success") : Status(404, "No active restaurant choice reminder")); });

            app.MapGet(Api + "getRestuarantChoice", (string wwid = null, string currentTime = null) =>
            {
                var now = Now(currentTime);
                lock (store.Gate)
                {
                    var choice = store.RestaurantChoices.FirstOrDefault(c => string.Equals(c.Wwid, wwid, StringComparison.OrdinalIgnoreCase) && c.Date == now.Date);
                    return Store.Reply(new
                    {
                        data = choice == null ? (object)new { code = 404, date = now.ToString("yyyy-MM-dd"), time = "", categoryName = "", categoryId = 0 }
                            : new { code = 200, date = choice.Date.ToString("yyyy-MM-dd"), time = choice.Time, categoryName = store.FoodCategoryName(choice.CategoryId), categoryId = choice.CategoryId }
                    });
                }
            });

            app.MapPost(Api + "setResturantChoiceandTime", async (HttpRequest request, string currentTime = null) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                var now = Now(currentTime);
                int.TryParse(body.Str("categoryId"), out var categoryId);
                bool timeOk = TryTime(body.Str("time"), out var time);
                lock (store.Gate)
                {
                    string error = user == null ? "User not found" : store.FoodCategoryName(categoryId) == null ? "Restaurant not found" : !timeOk ? "Invalid time" : null;
                    if (error == null)
                    {
                        store.RestaurantChoices.RemoveAll(c => c.Wwid == user.Wwid && c.Date == now.Date);
                        store.RestaurantChoices.Add(new RestaurantChoice { Wwid = user.Wwid, CategoryId = categoryId, Time = DateTime.Today.Add(time).ToString("HH:mm", Invariant), Date = now.Date });
                    }
                    body["response"] = JObject.FromObject(error == null ? Status(200, "Success") : Status(400, error));
                }
                return Store.Reply(body);
            });

            // mygroupFlag: 0 groups the user runs, 1 groups the user joined, 2 all the user's groups. Each member carries today's restaurant choice.
            app.MapGet(Api + "eatingGroupList", (string wwid = null, int mygroupFlag = 2, string currentTime = null) =>
            {
                var user = store.FindUser(wwid);
                var today = Now(currentTime).Date;
                if (user == null) return Store.Reply(new { response = Status(404, "User not found") });
                lock (store.Gate) return Store.Reply(new
                {
                    response = new
                    {
                        code = 200, message = "Success",
                        data = store.EatingGroups.Where(g => g.Members.Contains(user.Wwid) && (mygroupFlag == 2 || (g.GroupAdmin == user.Wwid) == (mygroupFlag == 0))).Select(g => new
                        {
                            groupName = g.GroupName, groupAdmin = g.GroupAdmin, groupId = g.GroupId, groupImage = g.GroupImage,
                            memberList = g.Members.Select(m =>
                            {
                                var choice = store.RestaurantChoices.FirstOrDefault(c => c.Wwid == m && c.Date == today);
                                var member = store.FindUser(m);
                                return new
                                {
                                    preferedTime = choice?.Time ?? "", resturantChoice = choice == null ? "" : store.FoodCategoryName(choice.CategoryId),
                                    memberImg = member?.UserImage ?? "", wwid = m, name = member?.DisplayName ?? m
                                };
                            }).ToList()
                        }).ToList()
                    }
                });
            });

            // Orders: upcoming until their pickup time, then previous.
            app.MapGet(Api + "orderList", (string wwid = null, string type = "upcoming", int limit = 10, int offset = 0, string currentTime = null) =>
            {
                var now = Now(currentTime);
                bool upcoming = !string.Equals(type, "previous", StringComparison.OrdinalIgnoreCase);
                lock (store.Gate)
                {
                    var orders = store.FoodOrders.Where(o => string.Equals(o.Wwid, wwid, StringComparison.OrdinalIgnoreCase) && (o.Date >= now) == upcoming);
                    orders = upcoming ? orders.OrderBy(o => o.Date) : orders.OrderByDescending(o => o.Date);
                    return Store.Reply(new
                    {
                        data = orders.Skip(offset).Take(limit).Select(o =>
                        {
                            var currency = store.FindBuilding(store.FoodRestaurants.FirstOrDefault(r => r.VendorId == o.VendorId)?.BuildingId ?? 0)?.CurrencySymbol;
                            var items = o.Items.Select(i => (Item: i, Dish: store.FoodDishes.First(d => d.Id == i.DishId))).ToList();
                            return new
                            {
                                comments = o.Comments, likeStatus = o.LikeStatus, statusId = upcoming ? 1 : 3, status = upcoming ? "Confirmed" : "Delivered", orderId = o.OrderId,
                                totalPrice = currency + items.Sum(x => decimal.Parse(x.Dish.Price, Invariant) * x.Item.Quantity).ToString("0.00", Invariant),
                                orderDate = o.Date.ToString("yyyy-MM-dd", Invariant), pickupTime = o.PickupTime,
                                items = items.Select(x => new { foodItemName = x.Dish.Title, actualPrice = x.Dish.Price, quantity = x.Item.Quantity, foodItemId = x.Dish.Id }).ToList()
                            };
                        }).ToList()
                    });
                }
            });

            app.MapPost(Api + "saveFeedbackLike", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                lock (store.Gate)
                {
                    var order = store.FoodOrders.FirstOrDefault(o => o.OrderId.ToString() == body.Str("id") && string.Equals(o.Wwid, body.Str("wwid"), StringComparison.OrdinalIgnoreCase));
                    if (order != null) order.LikeStatus = IsOn(body.Str("status")) ? 1 : 0;
                    body["message"] = order != null ? "Success" : "Order not found";
                }
                return Store.Reply(body);
            });

            // type "fd": feedback on an order, kept on the order and as a comment on each of its dishes; any other type: a comment on the dish with that id.
            app.MapPost(Api + "saveFeedbackComment", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                var text = body.Str("comments")?.Trim();
                int.TryParse(body.Str("id"), out var id);
                lock (store.Gate)
                {
                    string error = user == null ? "User not found" : string.IsNullOrEmpty(text) ? "Comment is empty" : null;
                    if (error == null && body.Str("type") == "fd")
                    {
                        var order = store.FoodOrders.FirstOrDefault(o => o.OrderId == id && o.Wwid == user.Wwid);
                        if (order == null) error = "Order not found";
                        else
                        {
                            order.Comments = text;
                            store.FoodComments.RemoveAll(c => c.OrderId == id);
                            store.FoodComments.AddRange(order.Items.Select(i => new FoodComment { DishId = i.DishId, OrderId = id, Wwid = user.Wwid, Text = text, Date = DateTime.Now }));
                        }
                    }
                    else if (error == null)
                    {
                        if (store.FoodDishes.Any(d => d.Id == id)) store.FoodComments.Add(new FoodComment { DishId = id, Wwid = user.Wwid, Text = text, Date = DateTime.Now });
                        else error = "Dish not found";
                    }
                    body["message"] = error ?? "Success";
                }
                return Store.Reply(body);
            });

            app.MapGet(Api + "getSnacksList", () => { lock (store.Gate) return Store.Reply(new { response = new { code = 200, message = "Success", data = store.Snacks.ToList() } }); });

            app.MapGet(Api + "myAutomaticSnacksOrderList", (string wwid = null) =>
            {
                lock (store.Gate) return Store.Reply(new
                {
                    response = new
                    {
                        code = 200, message = "Success",
                        data = store.SnackOrders.Where(o => string.Equals(o.Wwid, wwid, StringComparison.OrdinalIgnoreCase)).OrderBy(o => o.OrderId).Select(o => new
                        {
                            autoOrderEnable = o.AutoOrderEnable, orderTime = Clock12(o.Time), orderId = o.OrderId, snackName = store.Snacks.First(s => s.SnackId == o.SnackId).SnackName, snackId = o.SnackId
                        }).ToList()
                    }
                });
            });

            // One automatic order a user: orderId 0 makes it (or changes the one there), a known orderId changes it; autoOrderEnable 0 turns it off.
            app.MapPost(Api + "createSnacksAutoOrder", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                int orderId = body.Int("orderId"), snackId = body.Int("snackId");
                bool timeOk = TryTime(body.Str("orderTime"), out var time);
                lock (store.Gate)
                {
                    var order = user == null ? null : store.SnackOrders.FirstOrDefault(o => o.Wwid == user.Wwid && (orderId == 0 || o.OrderId == orderId));
                    string error = user == null ? "User not found" : !store.Snacks.Any(s => s.SnackId == snackId) ? "Snack not found" : !timeOk ? "Invalid time"
                        : orderId != 0 && order == null ? "Order not found" : null;
                    if (error == null)
                    {
                        if (order == null) store.SnackOrders.Add(order = new SnackOrder { OrderId = store.SnackOrders.Select(o => o.OrderId).DefaultIfEmpty(0).Max() + 1, Wwid = user.Wwid });
                        (order.SnackId, order.Time, order.AutoOrderEnable, order.OrderStatus) = (snackId, time, body.Int("autoOrderEnable") == 1 ? 1 : 0, body.Int("orderStatus"));
                        body["orderId"] = order.OrderId;
                    }
                    body["response"] = JObject.FromObject(error == null ? Status(200, "Success") : Status(error == "Invalid time" ? 400 : 404, error));
                }
                return Store.Reply(body);
            });

            // Today's vouchers carry their barcode; upcoming ones get it on their day. isvalid: a voucher can still be made for today.
            app.MapPost(Api + "getGuestFoodCoupon", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var now = Now(body.Str("currentTime"));
                var host = store.FindUser(body.Str("emailId"));
                var type = body.Str("couponType")?.Trim().ToLowerInvariant();
                lock (store.Gate)
                {
                    var vouchers = host == null || type is not ("today" or "upcoming") ? new List<GuestVoucher>()
                        : store.GuestVouchers.Where(v => string.Equals(v.HostEmailId, host.EmailId, StringComparison.OrdinalIgnoreCase) && (type == "today" ? v.Date.Date == now.Date : v.Date.Date > now.Date)).OrderBy(v => v.Date).ToList();
                    body["data"] = JArray.FromObject(vouchers.Select(v => new
                    {
                        date = v.Date.ToString("yyyy-MM-dd HH:mm:ss", Invariant), emailId = v.HostEmailId, guestEmailId = v.GuestEmailId, id = v.Id, wwid = host.Wwid, guestType = v.GuestType,
                        guestBarcode = v.Date.Date == now.Date ? $"{request.Scheme}://{request.Host}/iBemsServices/barcodes/{v.Barcode}" : "", guestName = v.GuestName
                    }));
                    body["isvalid"] = host != null && !Store.IsGuestUser(host) && now.TimeOfDay < TimeSpan.Parse(store.GuestVoucherCutoff, Invariant);
                }
                return Store.Reply(body);
            });

            // A voucher's barcode: a Code 128 PNG of its code; 404 for a code no voucher has.
            app.MapGet("/iBemsServices/barcodes/{code}", (string code) =>
            {
                lock (store.Gate) if (!store.GuestVouchers.Any(v => v.Barcode == code)) return Results.NotFound();
                var matrix = new MultiFormatWriter().encode(code, BarcodeFormat.CODE_128, 400, 120);
                using var bitmap = new SKBitmap(matrix.Width, matrix.Height);
                for (int y = 0; y < matrix.Height; y++)
                    for (int x = 0; x < matrix.Width; x++) bitmap.SetPixel(x, y, matrix[x, y] ? SKColors.Black : SKColors.White);
                return Results.File(bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray(), "image/png");
            });

            app.MapPost(Api + "saveGuestFoodCoupon", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var now = Now(body.Str("currentTime"));
                var host = store.FindUser(body.Str("emailId"));
                string guestName = body.Str("guestName")?.Trim(), guestEmail = body.Str("guestEmailId")?.Trim(), guestType = body.Str("typeOfGuest");
                bool dateOk = DateTime.TryParseExact(body.Str("date"), "yyyy-MM-dd HH:mm:ss", Invariant, DateTimeStyles.None, out var date);
                string error = host == null ? "User not found" : Store.IsGuestUser(host) ? "Guests can't create vouchers"
                    : string.IsNullOrEmpty(guestName) ? "Guest name is required"
                    : guestEmail == null || !System.Text.RegularExpressions.Regex.IsMatch(guestEmail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? "Guest e-mail is not valid"
                    : !new[] { "BusinessMeeting", "Personal" }.Contains(guestType) ? "Guest type is not valid"
                    : !dateOk ? "Date is not valid" : date.Date < now.Date ? "The date has passed"
                    : date.Date > now.Date.AddMonths(1) ? "Vouchers can be made up to a month ahead"
                    : date.Date == now.Date && now.TimeOfDay >= TimeSpan.Parse(store.GuestVoucherCutoff, Invariant) ? $"Vouchers for today can be made until {store.GuestVoucherCutoff}" : null;
                lock (store.Gate)
                    if (error == null)
                    {
                        var voucher = new GuestVoucher
                        {
                            Id = store.GuestVouchers.Select(v => v.Id).DefaultIfEmpty(0).Max() + 1, HostEmailId = host.EmailId, GuestName = guestName, GuestEmailId = guestEmail,
                            GuestType = guestType, Date = date, Time = date.ToString("HH:mm:ss", Invariant)
                        };
                        voucher.Barcode = Store.VoucherBarcode(voucher);
                        store.GuestVouchers.Add(voucher);
                        body["data"] = new JArray(voucher.Id.ToString());
                    }
                body.Merge(JObject.FromObject(error == null ? new { code = 200, message = "Success" } : new { code = 400, message = error }));
                return Store.Reply(body);
            });

            // Only the host (the wwid header the app sends) may delete, and not a voucher whose day has come.
            app.MapGet(Api + "deleteGuest", (HttpRequest request, int guestId = 0) =>
            {
                var user = store.FindUser(request.Headers["wwid"]);
                lock (store.Gate)
                {
                    var voucher = store.GuestVouchers.FirstOrDefault(v => v.Id == guestId && (user == null || string.Equals(v.HostEmailId, user.EmailId, StringComparison.OrdinalIgnoreCase)));
                    if (voucher == null) return Store.Reply(Status(404, "Voucher not found"));
                    if (voucher.Date.Date <= DateTime.Today) return Store.Reply(Status(400, "Today's voucher can't be deleted"));
                    store.GuestVouchers.Remove(voucher);
                    return Store.Reply(Status(200, "Success"));
                }
            });
        }
    }
}
