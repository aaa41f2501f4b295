/*
 * Wraps the food and dining backend calls. Each method builds an absolute URL from
 * GlobalSettings.Instance.BaseEndpoint and one of the path fields below, appends query values, and
 * hands it to the injected IRequestProvider as a GET or POST. Every method taking (string param,
 * string token) catches every exception, reports it to AnalyticsSingleton and returns null; all
 * other methods let exceptions reach the caller. Query values come from shared static state in
 * CoreAppData (TenantId, BuildingId, UserID). The home-page call also writes
 * FoodAndDiningAppData.IsOrderButtonVisible as a side effect.
 */
using System;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.Base.Services;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.FoodAndEntertainment.Models;
using jalvoVan.FoodAndEntertainment.Models.VoucherModels;
using Xamarin.Essentials;

namespace jalvoVan.FoodAndEntertainment.Services
{
    /// <summary>
    /// Holds no per-call state beyond the request provider and the path strings, so one instance
    /// can serve many requests.
    /// </summary>
    public class FoodAndDiningServices : IFoodAndDiningServices
    {
        readonly IRequestProvider _requestProvider;

        /// <summary>
        /// Each path is computed once per instance, when the field initializers run, by prefixing
        /// GlobalSettings.Instance.GlobalURIPath, so a later change to GlobalURIPath does not reach
        /// an existing instance. The paths are assigned to UriBuilder.Path, which replaces any path
        /// the base endpoint has rather than extending it.
        /// </summary>
        readonly string GetMealPreferenceList = GlobalSettings.Instance.GlobalURIPath + "loadFoodPrefByWwid";
        readonly string GetFoodAndDiningHomeList = GlobalSettings.Instance.GlobalURIPath + "foodDinHomePage";
        readonly string GetOrdersList = GlobalSettings.Instance.GlobalURIPath + "orderList";
        readonly string SaveFeedbackLike = GlobalSettings.Instance.GlobalURIPath + "saveFeedbackLike";
        readonly string SaveFeedbackComment = GlobalSettings.Instance.GlobalURIPath + "saveFeedbackComment";
        readonly string SaveFoodPreferences = GlobalSettings.Instance.GlobalURIPath + "saveFoodPreferences";
        readonly string GetCampusFoodAndDiningCategories = GlobalSettings.Instance.GlobalURIPath + "getCampusFoodAndDiningCategories";
        readonly string GetFoodBasedonCategory = GlobalSettings.Instance.GlobalURIPath + "getFoodBasedonCategory";
        /// <summary>
        /// The trailing slash is needed because GetCampusSubCategoryFoodsListAsync appends its
        /// param as a path segment, not as a query string.
        /// </summary>
        readonly string GetCampusSubCategoryFoods = GlobalSettings.Instance.GlobalURIPath + "campusSubCategoryFoods/";
        readonly string GetFeedbackList = GlobalSettings.Instance.GlobalURIPath + "getFeedbackInfo";
        readonly string SetResturantChoiceandTime = GlobalSettings.Instance.GlobalURIPath + "setResturantChoiceandTime";
        readonly string GetRestuarantChoiceAPI = GlobalSettings.Instance.GlobalURIPath + "getRestuarantChoice";
        readonly string GetEatingGroupsAPI = GlobalSettings.Instance.GlobalURIPath + "eatingGroupList";

        readonly string GetSnacksListAPI = GlobalSettings.Instance.GlobalURIPath + "getSnacksList";
        readonly string CreateAutomaticOrderAPI = GlobalSettings.Instance.GlobalURIPath + "createSnacksAutoOrder";
        readonly string GetAutomaticOrderAPI = GlobalSettings.Instance.GlobalURIPath + "myAutomaticSnacksOrderList";

        readonly string GetGuestFoodCouponAPI = GlobalSettings.Instance.GlobalURIPath + "getGuestFoodCoupon";
        readonly string SaveGuestFoodCouponAPI = GlobalSettings.Instance.GlobalURIPath + "saveGuestFoodCoupon";
        readonly string DeleteGuestVoucherAPI = GlobalSettings.Instance.GlobalURIPath + "deleteGuest";
        readonly string SaveLunchReminderAPI = GlobalSettings.Instance.GlobalURIPath + "saveLunchReminder";
        readonly string SaveRestaurantChoiceReminderAPI = GlobalSettings.Instance.GlobalURIPath + "saveRestaurantChoiceReminder";
        readonly string GetRestuarantReminderAPI = GlobalSettings.Instance.GlobalURIPath + "getRestuarantReminder";

        readonly string GetLunchReminderAPI = GlobalSettings.Instance.GlobalURIPath + "getLunchReminder";
        readonly string InActiveLunchReminderAPI = GlobalSettings.Instance.GlobalURIPath + "inActiveLunchReminder";
        readonly string InActiveRestaurantReminderAPI = GlobalSettings.Instance.GlobalURIPath + "inActiveRestaurantReminder";
        readonly string GetRestuarantDetailsAPI = GlobalSettings.Instance.GlobalURIPath + "getResturantDetails";

        /// <summary>
        /// The provider is the only dependency; every request goes through it.
        /// </summary>
        public FoodAndDiningServices(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<MealPreferenceList> GetPreferenecsListAsync(string param, string token)
        {
            // Setting Path on the builder keeps the scheme, host and port of BaseEndpoint.
            UriBuilder gatewayUri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetMealPreferenceList
            };

            // The caller's param is inserted right after "?" as-is, so it must already be in
            // key=value form without a leading "?" or "&". For example, param "wwid=42" produces
            // ".../loadFoodPrefByWwid?wwid=42&currentTime=<local time>&tenantId=<TenantId>". An
            // empty param yields "?&currentTime=...". currentTime is the device's local time in
            // the FullDateString format.
            string gatewayEndpoint = gatewayUri.ToString() + "?" + param + "&currentTime=" + DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)
                                     + "&tenantId=" + CoreAppData.TenantId.ToString();

            MealPreferenceList userLogList;

            try
            {
                userLogList = await _requestProvider.GetAsync<MealPreferenceList>(gatewayEndpoint, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                // A null result is the only failure signal from this method, so callers must check
                // for null rather than catch.
                userLogList = null;
            }
            return userLogList;
        }

        public async Task<FoodAndDiningHomePageData> GetFoodAndDiningHomeListAsync(string param, string token)
        {
            UriBuilder gatewayUri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetFoodAndDiningHomeList
            };

            // Unlike the preference call, the home page query also carries the current BuildingId.
            string gatewayEndpoint = gatewayUri.ToString() + "?" + param + "&currentTime=" + DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)
                                     + "&tenantId=" + CoreAppData.TenantId.ToString() + "&buildingId=" + CoreAppData.BuildingId.ToString();

            FoodAndDiningHomePageData userLogList;

            try
            {
                userLogList = await _requestProvider.GetAsync<FoodAndDiningHomePageData>(gatewayEndpoint, "");

                // This updates shared state that controls the order button elsewhere in the app.
                // If the response is null, this dereference throws, the catch logs it, and null is
                // returned, leaving the flag at its previous value.
                FoodAndDiningAppData.IsOrderButtonVisible = userLogList.CanOrderFood;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                userLogList = null;
            }
            return userLogList;
        }

        public async Task<GetResturantChoice> GetRestuarantChoiceDateAndTime(string param, string token)
        {
            UriBuilder gatewayUri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetRestuarantChoiceAPI
            };

            // Same query shape as the preference list: caller param, then currentTime and
            // tenantId.
            string gatewayEndpoint = gatewayUri.ToString() + "?" + param + "&currentTime=" + DateTime.Now.ToString(DateConstants.DateFormats.FullDateString) + "&tenantId=" + CoreAppData.TenantId.ToString();


            GetResturantChoice userLogList;

            try
            {
                userLogList = await _requestProvider.GetAsync<GetResturantChoice>(gatewayEndpoint, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                userLogList = null;
            }
            return userLogList;
        }

        public async Task<FoodBasedOnCategoryList> GetFoodBasedonCategoryListAsync(string param, string token)
        {
            UriBuilder gatewayUri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetFoodBasedonCategory
            };

            string gatewayEndpoint = gatewayUri.ToString() + "?" + param + "&currentTime=" + DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)
                                     + "&tenantId=" + CoreAppData.TenantId.ToString();

            FoodBasedOnCategoryList userLogList;

            try
            {
                userLogList = await _requestProvider.GetAsync<FoodBasedOnCategoryList>(gatewayEndpoint, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                userLogList = null;
            }
            return userLogList;
        }

        public async Task<SubCategoryFoodList> GetCampusSubCategoryFoodsListAsync(string param, string token)
        {
            UriBuilder gatewayUri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetCampusSubCategoryFoods
            };

            // No "?" precedes param, so it becomes a path segment and the query starts at
            // currentTime. For example, param "12" gives
            // ".../campusSubCategoryFoods/12?currentTime=...&tenantId=...".
            string gatewayEndpoint = gatewayUri.ToString() + param + "?currentTime=" + DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)
                                     + "&tenantId=" + CoreAppData.TenantId.ToString();

            SubCategoryFoodList userLogList;

            try
            {
                userLogList = await _requestProvider.GetAsync<SubCategoryFoodList>(gatewayEndpoint, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                userLogList = null;
            }
            return userLogList;
        }

        public async Task<MyOrdersList> GetOrdersListAsync(string param, string token)
        {
            UriBuilder gatewayUri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetOrdersList
            };

            // Same query shape as the preference list; no building filter is sent.
            string gatewayEndpoint = gatewayUri.ToString() + "?" + param + "&currentTime=" + DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)
                                     + "&tenantId=" + CoreAppData.TenantId.ToString();

            MyOrdersList userLogList;

            try
            {
                userLogList = await _requestProvider.GetAsync<MyOrdersList>(gatewayEndpoint, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                userLogList = null;
            }
            return userLogList;
        }

        public async Task<SaveLunchReminder> PostLunchReminder(SaveLunchReminder reminderData, string token)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SaveLunchReminderAPI
            };

            // POST URLs carry only currentTime; all other data travels in the request body.
            string gatewayURL = $"{uriBuilder}?currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}";

            // Unlike the GET methods above, failures are not caught here and propagate to the
            // caller. The token is forwarded to the provider.
            return await _requestProvider.PostAsync<SaveLunchReminder>(gatewayURL, reminderData, token, "");
        }

        public async Task<PostFeedbackComment> PostFeedbackCommentAsync(PostFeedbackComment feedback, string token)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SaveFeedbackComment
            };

            string gatewayURL = $"{uriBuilder}?currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}";

            // Same pattern as PostLunchReminder: currentTime in the query, the model in the body,
            // and the token passed through.
            return await _requestProvider.PostAsync<PostFeedbackComment>(gatewayURL, feedback, token, "");
        }

        public async Task<PostFeedbackLike> PostFeedbackLikeAsync(PostFeedbackLike feedback, string token)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SaveFeedbackLike
            };

            string gatewayURL = $"{uriBuilder}?currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}";

            return await _requestProvider.PostAsync<PostFeedbackLike>(gatewayURL, feedback, token, "");
        }

        public async Task<SavePreferences> PostSavePreferenceAsync(SavePreferences data, string token)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SaveFoodPreferences
            };

            string gatewayURL = $"{uriBuilder}?currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}";

            // The returned object is the server's response deserialized into the same model type
            // that was posted.
            return await _requestProvider.PostAsync<SavePreferences>(gatewayURL, data, token, "");
        }

        public async Task<SetResturantChoice> PostSetResturantChoiceandTime(SetResturantChoice  data)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SetResturantChoiceandTime
            };

            string gatewayURL = $"{uriBuilder}?currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}";

            // Sends an empty token string instead of accepting one from the caller.
            return await _requestProvider.PostAsync<SetResturantChoice>(gatewayURL, data, "", "");
        }

        public async Task<FDCategoriesList> GetCategoriesList(string param, string token)
        {
            UriBuilder gatewayUri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetCampusFoodAndDiningCategories
            };

            // The query is built only from currentTime, TenantId and BuildingId.
            string gatewayEndpoint = gatewayUri.ToString() + "?currentTime=" + DateTime.Now.ToString(DateConstants.DateFormats.FullDateString) + 
                                     "&tenantId=" + CoreAppData.TenantId.ToString() + "&buildingId=" + CoreAppData.BuildingId.ToString();

            FDCategoriesList userLogList;

            try
            {
                userLogList = await _requestProvider.GetAsync<FDCategoriesList>(gatewayEndpoint, "");

                // Sets every category to the same starting colours so the tab strip begins with
                // nothing highlighted. If CategoriesList is null, the loop throws and the method
                // returns null through the catch.
                for (int i = 0; i < userLogList.CategoriesList.Count; i++)
                {
                    FDCategories category = userLogList.CategoriesList[i];
                    category.SelectedColorr = "Transparent";
                    category.SelectedTabColor = "#80FFFFFF";
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                userLogList = null;
            }
            return userLogList;
        }

        public async Task<GetFeedbackList> GetFeedbackListAsync(string param, string token)
        {
            UriBuilder gatewayUri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetFeedbackList
            };

            // Only currentTime follows the caller's param; no tenantId is added here.
            string gatewayEndpoint = gatewayUri.ToString() + "?" + param + "&currentTime=" + DateTime.Now.ToString(DateConstants.DateFormats.FullDateString);

            GetFeedbackList userLogList;

            try
            {
                userLogList = await _requestProvider.GetAsync<GetFeedbackList>(gatewayEndpoint, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                userLogList = null;
            }
            return userLogList;
        }

        public async Task<EatingGroupListResponse> GetEatingGroups()
        {
            UriBuilder gatewayUri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetEatingGroupsAPI
            };

            // The user comes from CoreAppData.UserID instead of an argument, and mygroupFlag is
            // always sent as 2. This method has no try/catch, so errors reach the caller.
            string gatewayURL = $"{gatewayUri}?wwid={CoreAppData.UserID}&mygroupFlag=2&currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}";

            var response = await _requestProvider.GetAsync<EatingGroupListResponse>(gatewayURL, "");

            return response;
        }

        public async Task<SnacksResponse> GetSnacksAndBeverages()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetSnacksListAPI };

            // No query string at all: the snacks list request carries no time, tenant or user.
            string gatewayURL = $"{uriBuilder}";

            var response = await _requestProvider.GetAsync<SnacksResponse>(gatewayURL, "");

            return response;
        }

        public async Task<SnacksPostModel> PostAutomaticOrder(SnacksPostModel postObj)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = CreateAutomaticOrderAPI };

            string gatewayURL = $"{uriBuilder}";

            // Posts with an empty token; the response is read back as a SnacksPostModel.
            var response = await _requestProvider.PostAsync<SnacksPostModel>(gatewayURL, postObj, "", "");

            return response;
        }


        public async Task<MyAutomaticOrderResponse> GetMyPreviousOrder()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetAutomaticOrderAPI };

            // Identifies the user only by CoreAppData.UserID.
            string gatewayURL = $"{uriBuilder}?wwid={CoreAppData.UserID}";

            var response = await _requestProvider.GetAsync<MyAutomaticOrderResponse>(gatewayURL, "");

            return response;
        }

        public async Task<GetVouchersPostModel> GetGuestVouchers(GetVouchersPostModel postObj)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetGuestFoodCouponAPI };

            string gatewayURL = $"{uriBuilder}";

            // Vouchers are fetched with a POST, with postObj as the request body, and the reply is
            // deserialized into the same model type.
            var response = await _requestProvider.PostAsync<GetVouchersPostModel>(gatewayURL, postObj, "", "");

            return response;
        }

        public async Task<GenerateVoucherPostModel> CreateGuestVoucher(GenerateVoucherPostModel postObj)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = SaveGuestFoodCouponAPI };

            string gatewayURL = $"{uriBuilder}";

            // Creation uses the same bare URL and empty-token POST as voucher retrieval.
            var response = await _requestProvider.PostAsync<GenerateVoucherPostModel>(gatewayURL, postObj, "", "");

            return response;
        }

        public async Task<GenericSnackResponseStats> DeleteVoucher(string voucherID)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = DeleteGuestVoucherAPI };

            // voucherID is inserted unescaped as the guestId query value, and the deletion is
            // issued as a GET.
            string gatewayURL = $"{uriBuilder}?guestId={voucherID}";

            var response = await _requestProvider.GetAsync<GenericSnackResponseStats>(gatewayURL, "");

            return response;
        }

        public async Task<GenericReminderResponse> GetLunchReminder(string wwid)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetLunchReminderAPI };

            // The lunch reminder query includes tenantId; the restaurant reminder query below does
            // not.
            string gatewayURL = $"{uriBuilder}?wwid={wwid}&currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}"
                + "&tenantId=" + CoreAppData.TenantId.ToString();

            var response = await _requestProvider.GetAsync<GenericReminderResponse>(gatewayURL, "");

            return response;
        }

        public async Task<GenericReminderResponse> GetRestaurantPreferenceReminder(string wwid)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetRestuarantReminderAPI };

            // Takes wwid from the argument, unlike GetEatingGroups, which reads
            // CoreAppData.UserID.
            string gatewayURL = $"{uriBuilder}?wwid={wwid}&currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}";

            var response = await _requestProvider.GetAsync<GenericReminderResponse>(gatewayURL, "");

            return response;
        }

        public async Task<PreferenceReminderPost> SaveRestaurantPreferenceReminder(PreferenceReminderPost postObj)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = SaveRestaurantChoiceReminderAPI };

            string gatewayURL = $"{uriBuilder}?currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}";

            // The reminder settings travel in the body; only currentTime is in the query.
            var response = await _requestProvider.PostAsync<PreferenceReminderPost>(gatewayURL, postObj, "", "");

            return response;
        }

        public async Task<GenericReminderResponse> DisableReminder(string wwid, ReminderType reminderType)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint);

            // LunchReminder selects the lunch endpoint; any other ReminderType falls to the
            // restaurant endpoint. This matches the two-way split in DisableReminderPopUp.
            if (reminderType == ReminderType.LunchReminder)
            {
                uriBuilder.Path = InActiveLunchReminderAPI;
            }
            else
            {
                uriBuilder.Path = InActiveRestaurantReminderAPI;
            }

            // Only wwid is sent, with no currentTime or tenantId.
            string gatewayURL = $"{uriBuilder}?wwid={wwid}";

            var response = await _requestProvider.GetAsync<GenericReminderResponse>(gatewayURL, "");

            return response;
        }

        public async Task<FoodAndDiningMainPageModel> GetRestaurantDetails(string vendorId)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetRestuarantDetailsAPI };

            // vendorId is sent under the query name vendorCategoryId, unescaped.
            string gatewayURL = $"{uriBuilder}?vendorCategoryId={vendorId}";

            var response = await _requestProvider.GetAsync<FoodAndDiningMainPageModel>(gatewayURL, "");

            return response;
        }
    }
}
