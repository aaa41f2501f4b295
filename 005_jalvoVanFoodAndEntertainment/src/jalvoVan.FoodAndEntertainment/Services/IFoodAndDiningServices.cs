/*
 * Async contract for food-and-dining server calls: menus and categories, feedback, preferences,
 * reminders, snack orders, guest vouchers and restaurant details. The earlier calls take a token
 * alongside a query string or a body, and the later ones take none, passing a wwid, an id or a
 * post model. Each method that takes a body returns that same type, filled with the reply.
 */
using jalvoVan.Core.Models;
using jalvoVan.FoodAndEntertainment.Models;
using jalvoVan.FoodAndEntertainment.Models.VoucherModels;
using System.Threading.Tasks;

namespace jalvoVan.FoodAndEntertainment.Services
{
    public interface IFoodAndDiningServices
    {
        Task<MealPreferenceList> GetPreferenecsListAsync(string param, string token);

        Task<FoodAndDiningHomePageData> GetFoodAndDiningHomeListAsync(string param, string token);

        Task<MyOrdersList> GetOrdersListAsync(string param, string token);

        Task<PostFeedbackLike> PostFeedbackLikeAsync(PostFeedbackLike feedback, string token);

        Task<PostFeedbackComment> PostFeedbackCommentAsync(PostFeedbackComment feedback, string token);

        Task<SavePreferences> PostSavePreferenceAsync(SavePreferences data, string token);

        Task<FDCategoriesList> GetCategoriesList(string param, string token);

        Task<FoodBasedOnCategoryList> GetFoodBasedonCategoryListAsync(string param, string token);

        Task<SubCategoryFoodList> GetCampusSubCategoryFoodsListAsync(string param, string token);

        Task<SaveLunchReminder> PostLunchReminder(SaveLunchReminder reminderData, string token);

        Task<GetFeedbackList> GetFeedbackListAsync(string param, string token);

        /// <summary>
        /// Takes no token, unlike the other body-posting calls above it.
        /// </summary>
        Task<SetResturantChoice> PostSetResturantChoiceandTime(SetResturantChoice data);

        Task<GetResturantChoice> GetRestuarantChoiceDateAndTime(string param, string token);

        Task<EatingGroupListResponse> GetEatingGroups();

        Task<SnacksResponse> GetSnacksAndBeverages();

        /// <summary>
        /// The returned SnacksPostModel carries the reply in its inherited Response wrapper.
        /// </summary>
        Task<SnacksPostModel> PostAutomaticOrder(SnacksPostModel postObj);

        Task<MyAutomaticOrderResponse> GetMyPreviousOrder();

        Task<GetVouchersPostModel> GetGuestVouchers(GetVouchersPostModel postObj);

        Task<GenerateVoucherPostModel> CreateGuestVoucher(GenerateVoucherPostModel postObj);

        /// <summary>
        /// Takes the voucher id as a string, unlike the integer id that VouchersModel deserializes.
        /// </summary>
        Task<GenericSnackResponseStats> DeleteVoucher(string voucherID);

        Task<GenericReminderResponse> GetLunchReminder(string wwid);

        Task<GenericReminderResponse> GetRestaurantPreferenceReminder(string wwid);

        Task<PreferenceReminderPost> SaveRestaurantPreferenceReminder(PreferenceReminderPost postObj);

        /// <summary>
        /// Same wwid-based form as the two reminder getters, plus a ReminderType.
        /// </summary>
        Task<GenericReminderResponse> DisableReminder(string wwid, ReminderType reminderType);

        Task<FoodAndDiningMainPageModel> GetRestaurantDetails(string vendorId);
    }
}
