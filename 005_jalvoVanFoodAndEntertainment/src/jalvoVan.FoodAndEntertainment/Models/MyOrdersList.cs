/*
 * Order history and feedback shapes. MyOrdersList reads orders with their items, and each order
 * derives icon names and a list height from its JSON values. PostFeedbackLike and
 * PostFeedbackComment are outgoing bodies that send an id, a type and WWID, together with a like
 * status or comment text.
 */
using jalvoVan.Core.DateConstants;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class MyOrdersList
    {
        [JsonProperty(PropertyName = "data")]
        public List<MyOrderDetails> OrderList { get; set; }
    }

    public class MyOrderDetails
    {
        [JsonProperty(PropertyName = "comments")]
        public string Comments { get; set; }

        public string IsGiveFeedbackImage
        {
            get
            {
                // Needs at least two characters. Null, empty or one-character comments give the
                // outlined icon, while 'ok' gives the filled one.
                if (Comments != null && Comments.Length > 1)
                    return "blue_filled_chat.png";
                else
                    return "blue_outlined_chat.png";
                
            }
        }

        [JsonProperty(PropertyName = "likeStatus")]
        public int LikeStatus { get; set; }

        public string LikesImage
        {
            get 
            {
                // Only 1 counts as liked. Zero, negative or any other value gives the outlined
                // icon.
                if (LikeStatus == 1)
                    return "blue_likes.png";
                else
                    return "blue_outlined_likes.png";
            }
        }

        [JsonProperty(PropertyName = "statusId")]
        public int StatusId { get; set; }

        [JsonProperty(PropertyName = "orderId")]
        public int OrderId { get; set; }

        [JsonProperty(PropertyName = "totalPrice")]
        public string TotalPrice { get; set; }

        [JsonProperty(PropertyName = "orderDate")]
        public string OrderDate { get; set; }

        [JsonProperty(PropertyName = "pickupTime")]
        public string PickupTime { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "items")]
        public List<MyOrderSubDetails> Items { get; set; }

        /// <summary>
        /// Grows by 35 per item: three items give 105 and no items give 0. Items must not be null,
        /// which is what a missing items key would leave.
        /// </summary>
        public int ListHeight { get
            {
                return Items.Count * 35;
            }
        }
    }

    public class MyOrderSubDetails
    {

        [JsonProperty(PropertyName = "foodItemName")]
        public string FoodItemName { get; set; }

        public string FoodItemNameDisplay
        {
            get
            {
                // Appends the quantity, e.g. 'Tea' with 2 gives 'Tea (2X)'. A null name leaves '
                // (2X)'.
                return FoodItemName + " (" + Quantity.ToString() + "X)";
            }
        }

        [JsonProperty(PropertyName = "actualPrice")]
        public string ActualPrice { get; set; }

        [JsonProperty(PropertyName = "quantity")]
        public int Quantity { get; set; }

        [JsonProperty(PropertyName = "foodItemId")]
        public int FoodItemId { get; set; }
    }

    public class PostFeedbackLike
    {
        /// <summary>
        /// The id and the like status are both sent as strings, under the keys id and status.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string FeedbackPostAppointmentId { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string FeedbackPostLiked { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string FeedbackType { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Unlike PostFeedbackComment, this body carries a timestamp, taken from the local clock
        /// when the object is constructed.
        /// </summary>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime { get; set; } = System.DateTime.Now.ToString(DateFormats.FullDateString);
    }

    public class PostFeedbackComment
    {
        [JsonProperty(PropertyName = "id")]
        public string FeedbackPostAppointmentId { get; set; }

        [JsonProperty(PropertyName = "comments")]
        public string FeedbackPostDesc { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string FeedbackType { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

}
