using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Services list.
    /// </summary>
    public class ServicesList
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>The response.</value>
        [JsonProperty(PropertyName = "response")]
        public ServicesListResponse Response { get; set; }
    }

    /// <summary>
    /// Services list response.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ServicesListResponse
    {
        /// <summary>
        /// Gets or sets the services.
        /// </summary>
        /// <value>The services.</value>
        [JsonProperty(PropertyName = "data")]
        public List<Service> Services { get; set; }
    }
    /// <summary>
    /// Service Model
    /// </summary>
    public class Service
    {
        /// <summary>
        /// Gets or sets a value indicating whether the shimmer is shown.
        /// </summary>
        /// <value><c>true</c> if the shimmer is shown; otherwise, <c>false</c>.</value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets the service category name.
        /// </summary>
        /// <value>The service category name.</value>
        [JsonProperty(PropertyName = "serviceCategoryName")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the vendor image path.
        /// </summary>
        /// <value>The vendor image path.</value>
        [JsonProperty(PropertyName = "vendorImageURL")]
        public string ImagePath { get; set; }

        /// <summary>
        /// Gets or sets the likes count.
        /// </summary>
        /// <value>The likes count.</value>
        [JsonProperty(PropertyName = "likesCount")]
        public string LikesCount { get; set; }

        /// <summary>
        /// Gets or sets the vendor service Id.
        /// </summary>
        /// <value>The vendor service Id.</value>
        [JsonProperty(PropertyName = "vendorServiceId")]
        public string VendorServiceId { get; set; }

        /// <summary>
        /// Gets or sets service type Id
        /// </summary>
        /// <value> service type Id.</value>
        [JsonProperty("serviceTypeId")]
        public int ServiceTypeId { get; set; }
    }

    //ViewAll--start
    /// <summary>
    /// Special Offers List
    /// </summary>
    public class SpecialOffersViewAllList
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The Services.</value>
        [JsonProperty(PropertyName = "data")]
        public List<SpecialOffersViewAllDetails> Services { get; set; }
    }

    /// <summary>
    /// Special Offers Details
    /// </summary>
    public class SpecialOffersViewAllDetails
    {
        /// <summary>
        /// Gets or sets the SpecialOfferlist.
        /// </summary>
        /// <value>The SpecialOfferlist.</value>
        [JsonProperty(PropertyName = "specialOfferInfo")]
        public List<SpecialOffersViewAll> SpecialOfferViewAlllist { get; set; }
    }

    /// <summary>
    /// Special Offers
    /// </summary>
    public class SpecialOffersViewAll:BindableBase
    {
        /// <summary>
        /// Gets or sets the ShowShimmer.
        /// </summary>
        /// <value>The ShowShimmer.</value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets the SpecialOfferName.
        /// </summary>
        /// <value>The SpecialOfferName.</value>
        [JsonProperty(PropertyName = "offerName")]
        public string SpecialOfferingName { get; set; }

        /// <summary>
        /// Gets or sets the SpecialOfferingDescription.
        /// </summary>
        /// <value>The SpecialOfferingDescription.</value>
        [JsonProperty(PropertyName = "trendingSubCategoryOverview")]
        public string SpecialOfferingDescription { get; set; }

        /// <summary>
        /// Gets or sets the SpecialTrendingSubCategoryImages.
        /// </summary>
        /// <value>The SpecialTrendingSubCategoryImages.</value>
        [JsonProperty(PropertyName = "offerImage")]
        public List<string> SpecialTrendingSubCategoryImages { get; set; }

        /// <summary>
        /// Gets the specialized image path.
        /// </summary>
        /// <value>The specialized image path.</value>
        public string SpecialImagePath { get { if (SpecialTrendingSubCategoryImages.Count > 0) { return SpecialTrendingSubCategoryImages[0]; } else return ""; } }

        /// <summary>
        /// Gets or sets the SpecialActualPrice.
        /// </summary>
        /// <value>The SpecialActualPrice.</value>
        [JsonProperty(PropertyName = "offerActualPrice")]
        public string SpecialOfferActualPrice { get; set; }

        /// <summary>
        /// Gets the Strike out Width.
        /// </summary>
        /// <value>The Strike out Width.</value>        
        public string StrikeOutWidthOffer { get { return (SpecialOfferActualPrice.Length * 11).ToString(); } }

        /// <summary>
        /// Gets or sets the specialVendorId.
        /// </summary>
        /// <value>The specialVendorId.</value>
        [JsonProperty(PropertyName = "vendorId")]
        public int SpecialVendorId { get; set; }

        /// <summary>
        /// Gets or sets the SpecialServiceName.
        /// </summary>
        /// <value>The SpecialServiceName.</value>
        [JsonProperty(PropertyName = "serviceName")]
        public string SpecialServiceName { get; set; }

        /// <summary>
        /// Gets or sets the SpecialOfferingDuration.
        /// </summary>
        /// <value>The SpecialOfferingDuration.</value>
        [JsonProperty(PropertyName = "offeringDuration")]
        public string OfferingDuration { get; set; }

        /// <summary>
        /// Gets or sets the TrendingSubCategoryName.
        /// </summary>
        /// <value>The TrendingSubCategoryName.</value>
        [JsonProperty(PropertyName = "trendingSubCategoryName")]
        public string SpecialTrendingSubCategoryName { get; set; }
        /// <summary>
        /// Gets or sets the SpecialofferingPrice.
        /// </summary>
        /// <value>The SpecialofferingPrice.</value>
        [JsonProperty(PropertyName = "offeringPrice")]
        public string SpecialofferingPrice { get; set; }
        /// <summary>
        /// Gets or sets the IsTimeSlotAvailable.
        /// </summary>
        /// <value>The IsTimeSlotAvailable.</value>
        [JsonProperty(PropertyName = "isTimeSlotAvailable")]
        public bool IsTimeSlotAvailable { get; set; }
        /// <summary>
        /// Gets or sets the TrendingSubCategoryId.
        /// </summary>
        /// <value>The TrendingSubCategoryId.</value>
        [JsonProperty(PropertyName = "trendingSubCategoryId")]
        public int SpecialTrendingSubCategoryId { get; set; }


        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>The Id.</value>
        [JsonProperty(PropertyName = "offerId")]
        public int SpecialOfferId { get; set; }

        /// <summary>
        /// Gets or sets the Discount Offer Duration.
        /// </summary>
        /// <value> Discount Offer Duration.</value>
        [JsonProperty(PropertyName = "discountOfferDuration")]
        public string SpecialDiscountOfferDuration { get; set; }
        /// <summary>
        /// Gets or sets the Discount Offer Id.
        /// </summary>
        /// <value> Discount Offer Id.</value>
        [JsonProperty(PropertyName = "discountOfferId")]
        public int SpecialDiscountOfferId { get; set; }

        /// <summary>
        /// Gets or sets the DiscountOfferRecurrence.
        /// </summary>
        /// <value>The DiscountOfferRecurrence.</value>
        [JsonProperty(PropertyName = "discountOfferRecurrence")]
        public string SpecialDiscountOfferRecurrence { get; set; }

        /// <summary>
        /// Gets or sets the ServiceId.
        /// </summary>
        /// <value>The ServiceId.</value>
        [JsonProperty(PropertyName = "serviceId")]
        public int SpecialServiceId { get; set; }

        /// <summary>
        /// Gets or sets the discount offer status.
        /// </summary>
        /// <value>The discount offer status.</value>
        [JsonProperty(PropertyName = "discountOfferStatus")]
        public int SpecialDiscountOfferStatus { get; set; }

        /// <summary>
        /// SpecialOffersViewAll derives from BindableBase, but this is its only property that
        /// raises PropertyChanged. All its other members are plain auto-properties, and bindings do
        /// not see later changes to them.
        /// </summary>
        private bool _isBookAppointmentVisible;
        /// <summary>
        /// Gets or sets a value indicating whether IsBookAppointmentVisible.
        /// </summary>
        /// <value><c>true</c> if is book appointment visible; otherwise, <c>false</c>.</value>
        public bool IsBookAppointmentVisible
        {
            get { return _isBookAppointmentVisible; }
            set
            {
                _isBookAppointmentVisible = value;
                // Raised on every assignment, whether or not the value changed. The property name
                // is passed as a string literal, so a rename must update this string as well.
                RaisePropertyChanged("IsBookAppointmentVisible");
            }
        }
        /// <summary>
        /// Gets the image height required.
        /// </summary>
        /// <value>The image height required.</value>
        public float ImageHeightReq
        {
            // Computed on every read from SpecialDiscountOfferStatus and the first offer image. No
            // PropertyChanged is raised for it, so a binding picks up a new height only when it
            // reads the property again.
            get
            {
                // Only a discount-offer status of exactly 1 can give a nonzero height. Every other
                // status gives 0, including the default 0 an int keeps when the
                // "discountOfferStatus" key is missing.
                if (SpecialDiscountOfferStatus == 1)
                {
                    // SpecialImagePath returns an empty string when the image list has no entries,
                    // so this branch covers status 1 with no image. A first entry that is itself
                    // an empty string lands here too. SpecialImagePath indexes
                    // SpecialTrendingSubCategoryImages, so that list must be non-null by the time
                    // this runs.
                    if (SpecialImagePath == "")
                    {
                        return 0;
                    }
                    // Fixed height for an offer that has both status 1 and an image. For example,
                    // status 1 with images ["a.png"] gives 150, status 1 with [] gives 0, and
                    // status 2 with ["a.png"] gives 0.
                    return 150;
                }
                // Any status other than 1 returns here without touching the image list, so the
                // list is only read when the status is 1.
                return 0;
            }
        }

    }
    //ViewAll--end

    /// <summary>
    /// Special Offers List
    /// </summary>
    public class SpecialOffersList
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The Services.</value>
        [JsonProperty(PropertyName = "data")]
        public List<SpecialOffersDetails> Services { get; set; }
    }

    /// <summary>
    /// Special Offers Details
    /// </summary>
    public class SpecialOffersDetails
    {
        /// <summary>
        /// Gets or sets the SpecialOfferlist.
        /// </summary>
        /// <value>The SpecialOfferlist.</value>
        [JsonProperty(PropertyName = "serviceSubCategoryInfo")]
        public List<SpecialOffers> SpecialOfferlist { get; set; }

        /// <summary>
        /// Gets or sets the Vendor Service Id.
        /// </summary>
        /// <value> Vendor Service Id</value>
        [JsonProperty(PropertyName = "vendorServiceId")]
        public string VendorServiceId { get; set; }

        /// <summary>
        /// Gets or sets the Service Category Name.
        /// </summary>
        /// <value> Service Category Name</value>
        [JsonProperty(PropertyName = "serviceCategoryName")]
        public string ServiceCategoryName { get; set; }

        /// <summary>
        /// Gets or sets the IsTimeSlotAvailable.
        /// </summary>
        /// <value> Is Time Slot Available </value>
        [JsonProperty(PropertyName = "isTimeSlotAvailable")]
        public bool IsTimeSlotAvailable { get; set; }
    }

    /// <summary>
    /// Special Offers
    /// </summary>
    public class SpecialOffers
    {
        /// <summary>
        /// Gets or sets the Special Offering Description
        /// </summary>
        /// <value>The Special Offering Description</value>
        [JsonProperty(PropertyName = "trendingSubCategoryOverview")]
        public string SpecialOfferingDescription { get; set; }

        /// <summary>
        /// Gets or sets the Special Sub Category Id
        /// </summary>
        /// <value>The Special Sub Category Id</value>
        [JsonProperty(PropertyName = "trendingSubCategoryId")]
        public int SpecialTrendingSubCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the Special Trending Sub Category Name
        /// </summary>
        /// <value>The Special Trending Sub Category Name</value>
        [JsonProperty(PropertyName = "trendingSubCategoryName")]
        public string SpecialTrendingSubCategoryName { get; set; }

        /// <summary>
        /// Gets or sets the Special Sub Category Offer List
        /// </summary>
        /// <value>The Special Sub Category Offer List</value>
        [JsonProperty(PropertyName = "trendingSubCategoryOfferList")]
        public List<SpecialSubCategoryOffers> SpecialSubCategoryOfferList { get; set; }

        /// <summary>
        /// Gets or sets the IsTimeSlotAvailable
        /// </summary>
        /// <value>The IsTimeSlotAvailable.</value>
        public bool IsTimeSlotAvailable { get; set; }
    }

    /// <summary>
    /// Special SubCategory Offers
    /// </summary>
    public class SpecialSubCategoryOffers
    {
        /// <summary>
        /// Gets or sets the ShowShimmer.
        /// </summary>
        /// <value>The ShowShimmer</value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets the TrendingSubCategoryOffers.
        /// </summary>
        /// <value>The TrendingSubCategoryOffers.</value>
        [JsonProperty(PropertyName = "offers")]
        public string SpecialOfferingName { get; set; }

        /// <summary>
        /// Gets or sets the IsTimeSlotAvailable.
        /// </summary>
        /// <value>The IsTimeSlotAvailable.</value>
        public bool IsTimeSlotAvailable { get; set; }
        /// <summary>
        /// Gets or sets the SpecialTrendingSubCategoryImages.
        /// </summary>
        /// <value>The SpecialTrendingSubCategoryImages.</value>
        [JsonProperty(PropertyName = "offerImage")]
        public List<string> SpecialTrendingSubCategoryImages { get; set; }

        /// <summary>
        /// Gets or sets the Vendor Service Id
        /// </summary>
        /// <value>The Vendor Service Id.</value>
        public string VendorServiceId { get; set; }

        /// <summary>
        /// Gets or sets the specialized image path.
        /// </summary>
        /// <value>The specialized image path.</value>
        public string SpecialImagePath { get; set; }

        /// <summary>
        /// Gets or sets the OfferDesc.
        /// </summary>
        /// <value>The OfferDesc.</value>
        public string OfferDescc { get; set; }

        /// <summary>
        /// Gets or sets the Special TrendingSubCategoryId.
        /// </summary>
        /// <value>The Special TrendingSubCategoryId.</value>
        public int SpecialTrendingSubCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the SpecialOfferActualPrice.
        /// </summary>
        /// <value>The SpecialOfferActualPrice.</value>
        [JsonProperty(PropertyName = "offerActualPrice")]
        public string SpecialOfferActualPrice { get; set; }

        /// <summary>
        /// Gets or sets the Special OfferingPrice.
        /// </summary>
        /// <value>The Special OfferingPrice.</value>
        [JsonProperty(PropertyName = "offeringPrice")]
        public string SpecialofferingPrice { get; set; }

        /// <summary>
        /// Gets or sets the Special OfferId.
        /// </summary>
        /// <value>The Special OfferId.</value>
        [JsonProperty(PropertyName = "offerId")]
        public int SpecialOfferId { get; set; }

        /// <summary>
        /// Gets or sets the Special Offering Duration.
        /// </summary>
        /// <value> Special Offering Duration.</value>
        [JsonProperty(PropertyName = "offeringDuration")]
        public string SpecialDiscountOfferDuration { get; set; }

        /// <summary>
        /// Gets or sets the Discount OfferId.
        /// </summary>
        /// <value> Discount OfferId.</value>
        [JsonProperty(PropertyName = "discountOfferId")]
        public int SpecialDiscountOfferId { get; set; }

        /// <summary>
        /// Gets or sets the Special Service Id.
        /// </summary>
        /// <value>The Special ServiceId.</value>
        [JsonProperty(PropertyName = "discountOfferRecurrence")]
        public string SpecialServiceId { get; set; }

        /// <summary>
        /// Gets or sets the Special DiscountOffer Status.
        /// </summary>
        /// <value>The Special DiscountOffer Status.</value>
        [JsonProperty(PropertyName = "discountOfferStatus")]
        public int SpecialDiscountOfferStatus { get; set; }
    }

    /// <summary>
    /// Offers List
    /// </summary>
    public class OffersList
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        [JsonProperty(PropertyName = "data")]
        public List<Offer> Offers { get; set; }

        /// <summary>
        /// Gets or sets the IsTimeSlotAvailable.
        /// </summary>
        /// <value>The IsTimeSlotAvailable.</value>
        [JsonProperty(PropertyName = "isTimeSlotAvailable")]
        public bool IsTimeSlotAvailable { get; set; }
    }


    /// <summary>
    /// Offer Model
    /// </summary>
    public class Offer
    {
        /// <summary>
        /// Gets or sets the CategoryName.
        /// </summary>
        /// <value>The CategoryName.</value>
        [JsonProperty(PropertyName = "trendingSubCategoryName")]
        public string CategoryName { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        /// <value>The Description.</value>
        [JsonProperty(PropertyName = "trendingSubCategoryOverview")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the TrendingSubCategoryOffers.
        /// </summary>
        /// <value>The TrendingSubCategoryOffers.</value>
        [JsonProperty(PropertyName = "trendingSubCategoryOfferList")]
        public List<ChildOffer> ChildOffers { get; set; }

        /// <summary>
        /// Gets or sets the TrendingSubCategoryImages.
        /// </summary>
        /// <value>The TrendingSubCategoryImages.</value>
        [JsonProperty(PropertyName = "trendingSubCategoryImages")]
        public List<string> TrendingSubCategoryImages { get; set; }

        /// <summary>
        /// This list is bound to an explicit JSON key. It is left null when the payload omits that
        /// key, so readers must allow for null as well as for an empty list.
        /// </summary>
        [JsonProperty(PropertyName = "trendingSubCategoryServiceIncluded")]
        public List<string> TrendingSubCategoryServiceIncluded { get; set; }
    }

    /// <summary>
    /// Child Offer
    /// </summary>
    public class ChildOffer : BindableBase
    {
        /// <summary>
        /// Backing field for IsTimeSlotAvailable below. That property goes through SetProperty, so
        /// unlike the plain auto-properties around it, a change to it reaches bindings.
        /// </summary>
        private bool _isTimeSlotAvailable;
        /// <summary>
        /// Gets or sets the ShowShimmer.
        /// </summary>
        /// <value>The ShowShimmer.</value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets the TrendingSubCategoryOffers.
        /// </summary>
        /// <value>The TrendingSubCategoryOffers.</value>
        [JsonProperty(PropertyName = "offers")]
        public string OfferingName { get; set; }
        /// <summary>
        /// Gets or sets the OfferDesc.
        /// </summary>
        /// <value>The OfferDesc.</value>
        public string OfferingDescription { get; set; }
        /// <summary>
        /// Gets or sets the IsTimeSlotAvailable.
        /// </summary>
        /// <value>The IsTimeSlotAvailable.</value>
        public bool IsTimeSlotAvailable
        {
            get { return _isTimeSlotAvailable; }
            set
            {
                // Prism's SetProperty compares the new value with the stored one using the default
                // equality comparer. When they are equal it skips both the assignment and the
                // notification, so repeating the current value raises nothing. The property has no
                // JsonProperty attribute, so Json.NET maps it by name.
                SetProperty(ref _isTimeSlotAvailable, value, nameof(IsTimeSlotAvailable));
            }
        }
        /// <summary>
        /// Gets or sets the TrendingSubCategoryImages.
        /// </summary>
        /// <value>The TrendingSubCategoryImages.</value>
        [JsonProperty(PropertyName = "offerImage")]
        public List<string> TrendingSubCategoryImages { get; set; }

        /// <summary>
        /// Unlike the property of the same name on Offer, this one has no JsonProperty attribute.
        /// Json.NET falls back to the property name and matches it without regard to case when
        /// reading, so a "trendingSubCategoryServiceIncluded" key in the payload still fills it. It
        /// stays null when the key is absent.
        /// </summary>
        public List<string> TrendingSubCategoryServiceIncluded { get; set; }
        /// <summary>
        /// Gets or sets the OfferingDuration.
        /// </summary>
        /// <value>The OfferingDuration.</value>
        [JsonProperty(PropertyName = "offeringDuration")]
        public string OfferingDuration { get; set; }

        /// <summary>
        /// Gets or sets the OfferingPrice.
        /// </summary>
        /// <value>The OfferingPrice.</value>
        [JsonProperty(PropertyName = "offeringPrice")]
        public string OfferingPrice { get; set; }

        /// <summary>
        /// Gets or sets the ActualPrice.
        /// </summary>
        /// <value>The ActualPrice.</value>
        [JsonProperty(PropertyName = "offerActualPrice")]
        public string OfferActualPrice { get; set; }

        /// <summary>
        /// Gets the Strike out Width.
        /// </summary>
        /// <value>The Strike out Width.</value>        
        public string StrikeOutWidthOffer { get { return (OfferActualPrice.Length * 14).ToString(); } }
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>The Id.</value>
        [JsonProperty(PropertyName = "offerId")]
        public int OfferId { get; set; }
       
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:jalvoVan.Services.Models.ChildOffer"/> is selected.
        /// </summary>
        /// <value><c>true</c> if is selected; otherwise, <c>false</c>.</value>
        private bool _isSelected = false;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Unlike the SetProperty-based members of this class, this setter raises
                // PropertyChanged on every assignment, even when the value is unchanged. The name
                // is a literal string that must follow any rename.
                RaisePropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// On ChildOffer this height is stored and set from outside, not computed from the offer
        /// status as on SpecialOffersViewAll. It starts at 0 until assigned.
        /// </summary>
        private float imageHeightReq;
        /// <summary>
        /// Gets or sets the image height req.
        /// </summary>
        /// <value>The image height req.</value>
        public float ImageHeightReq
        {
            get { return imageHeightReq; }
            // Notifies on every set, equal value or not. The literal name has to stay in step with
            // the property name.
            set { imageHeightReq = value; RaisePropertyChanged("ImageHeightReq"); }
        }
        /// <summary>
        /// Same pattern as ImageHeightReq: it starts at 0 and is assigned from outside.
        /// </summary>
        private float cellHeightReq;
        /// <summary>
        /// Gets or sets the cell height req.
        /// </summary>
        /// <value>The cell height req.</value>
        public float CellHeightReq
        {
            get { return cellHeightReq; }
            // Every assignment raises PropertyChanged, including one that repeats the current
            // height.
            set { cellHeightReq = value; RaisePropertyChanged("CellHeightReq"); }
        }

        /// <summary>
        /// Gets or sets the Discount Offer Duration.
        /// </summary>
        /// <value> Discount Offer Duration.</value>
        [JsonProperty(PropertyName = "discountOfferDuration")]
        public string DiscountOfferDuration { get; set; }
        /// <summary>
        /// Gets or sets the Discount Offer Id.
        /// </summary>
        /// <value> Discount Offer Id.</value>
        [JsonProperty(PropertyName = "discountOfferId")]
        public int DiscountOfferId { get; set; }

        /// <summary>
        /// Gets or sets the DiscountOfferRecurrence.
        /// </summary>
        /// <value>The DiscountOfferRecurrence.</value>
        [JsonProperty(PropertyName = "discountOfferRecurrence")]
        public string DiscountOfferRecurrence { get; set; }

        /// <summary>
        /// Gets or sets the discount offer status.
        /// </summary>
        /// <value>The discount offer status.</value>
        [JsonProperty(PropertyName = "discountOfferStatus")]
        public int DiscountOfferStatus { get; set; }

       /// <summary>
       /// Each ChildOffer gets a new GUID string when it is constructed, including the instances
       /// Json.NET creates while deserializing. The same offer fetched twice therefore ends up with
       /// two different Ids, so this value cannot match items across reloads. There is no
       /// JsonProperty attribute, so a payload key matching "Id" by name would overwrite the
       /// generated value, and serializing writes it out under "Id".
       /// </summary>
       public string Id { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Gets the offer image path.
        /// </summary>
        /// <value>The offer image path.</value>
        public string OfferImagePath { get { if (TrendingSubCategoryImages.Count > 0) { return TrendingSubCategoryImages[0]; } else if (DiscountOfferStatus == 1) { return "image_placeholder.png"; } else return ""; } }

        /// <summary>
        /// This flag belongs to ChildOffer alone. It is unrelated to the flag of the same name on
        /// SpecialOffersViewAll and starts false until a caller sets it.
        /// </summary>
        private bool _isBookAppointmentVisible;
        /// <summary>
        /// Gets or sets a value indicating whether IsBookAppointmentVisible.
        /// </summary>
        /// <value><c>true</c> if is book appointment visible; otherwise, <c>false</c>.</value>
        public bool IsBookAppointmentVisible
        {
            get { return _isBookAppointmentVisible; }
            set
            {
                _isBookAppointmentVisible = value;
                // Raised on each assignment regardless of change. The literal name must match the
                // property.
                RaisePropertyChanged("IsBookAppointmentVisible");
            }
        }

        /// <summary>
        /// Gets or sets the ChildOfferDescription.
        /// </summary>
        /// <value>The ChildOfferDescription.</value>
        [JsonProperty(PropertyName = "offerDesc")]
        public string ChildOfferDescription { get; set; }

        /// <summary>
        /// Defaults: the cost line starts visible and the duration line starts hidden until a
        /// caller changes them. The two flags are independent, and nothing here keeps them mutually
        /// exclusive.
        /// </summary>
        private bool _isCostVisible = true;
        private bool _isDurationVisible = false;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:jalvoVan.Services.Models.ChildOffer"/> is cost visible.
        /// </summary>
        /// <value><c>true</c> if is cost visible; otherwise, <c>false</c>.</value>
        public bool IsCostVisible
        {
            get { return _isCostVisible; }
            set
            {
                // Through SetProperty, so setting the value it already holds leaves bindings
                // untouched.
                SetProperty(ref _isCostVisible, value, nameof(IsCostVisible));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:jalvoVan.Services.Models.ChildOffer"/> is duration visible.
        /// </summary>
        /// <value><c>true</c> if is duration visible; otherwise, <c>false</c>.</value>
        public bool IsDurationVisible
        {
            get { return _isDurationVisible; }
            set
            {
                // As with IsCostVisible, an unchanged value raises no notification.
                SetProperty(ref _isDurationVisible, value, nameof(IsDurationVisible));
            }
        }

        /// <summary>
        /// The label is read from the app resources once, when the instance is created. Existing
        /// offers keep the text the resource held at that moment until ButtonText is assigned
        /// again. Instances created by Json.NET get the same default, because no JSON key feeds
        /// this property by attribute.
        /// </summary>
        private string _buttonText = Core.Resources.AppResources.ShowTimesLabel;
        /// <summary>
        /// Gets or sets the ButtonText.
        /// </summary>
        /// <value>The ButtonText.</value>
        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                // SetProperty skips the notification when the new text equals the current one.
                SetProperty(ref _buttonText, value, nameof(ButtonText));
            }
        }
    }


    /// <summary>
    /// Book Appointment
    /// </summary>
    public class BookAppointment : BookBase
    {
      

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The time.</value>
        [JsonProperty(PropertyName = "time")]
        public string Time { get; set; }
        /// <summary>
        /// Gets or sets the Message.
        /// </summary>
        /// <value>The Message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the Book Appointment Data.
        /// </summary>
        /// <value> Book Appointment Data.</value>
        [JsonProperty(PropertyName = "data")]
        public BookAppointmentResponse BookAppointmentData { get; set; }

        /// <summary>
        /// Gets or sets the contact number.
        /// </summary>
        /// <value>The contact number.</value>
        [JsonProperty(PropertyName = "contactNumber")]
        public string ContactNumber { get; set; }
    }

    /// <summary>
    /// Book Event Post
    /// </summary>
    public class BookEventPost
    {
        /// <summary>
        /// Gets or sets the Wwid.
        /// </summary>
        /// <value>The Wwid.</value>
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        /// <summary>
        /// Gets or sets the Book Event.
        /// </summary>
        /// <value>The Book Event </value>
        [JsonProperty("bookingDetails")]
        public List<BookEvent> BookingDetails { get; set; }

        /// <summary>
        /// Gets or sets the Book Appointment Data.
        /// </summary>
        /// <value> Book Appointment Data.</value>
        [JsonProperty(PropertyName = "data")]
        public BookAppointmentResponse BookEventResponse { get; set; }
    }

    /// <summary>
    /// Book Event
    /// </summary>
    public class BookEvent : BookBase
    {
        /// <summary>
        /// Gets or sets the StartTime.
        /// </summary>
        /// <value>The StartTime.</value>
        [JsonProperty(PropertyName = "slotStartTime")]
        public string SlotStartTime { get; set; }

        /// <summary>
        /// Gets or sets the EndTime.
        /// </summary>
        /// <value>The EndTime.</value>
        [JsonProperty(PropertyName = "slotEndTime")]
        public string SlotEndTime { get; set; }
        /// <summary>
        /// Gets or sets the appointment Status.
        /// </summary>
        /// <value>The appointment Status.</value>
        [JsonProperty(PropertyName = "appointmentStatus")]
        public string AppointmentStatus { get; set; }
        /// <summary>
        /// Gets or sets email Id.
        /// </summary>
        /// <value>The email Id.</value>
        [JsonProperty(PropertyName = "emailid")]
        public string SenderEmailId { get; set; }
        /// <summary>
        /// Gets or sets Event Name.
        /// </summary>
        /// <value>The Event Name.</value>
        public string SessionName { get; set; }
    }

    /// <summary>
    /// Book Appointment Base Data
    /// </summary>
    public class BookBase
    {
        /// <summary>
        /// Gets or sets the VendorServiceId.
        /// </summary>
        /// <value>The VendorServiceId.</value>
        [JsonProperty(PropertyName = "vendorServiceId")]
        public string VendorServiceId { get; set; }

        /// <summary>
        /// Gets or sets the SlotNumber.
        /// </summary>
        /// <value>The SlotNumber.</value>
        [JsonProperty(PropertyName = "slotNumber")]
        public long SlotNumber { get; set; }

        /// <summary>
        /// Gets or sets the categoryId.
        /// </summary>
        /// <value>The categoryId.</value>
        [JsonProperty(PropertyName = "categoryId")]
        public int CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the offerId.
        /// </summary>
        /// <value>The offerId.</value>
        [JsonProperty(PropertyName = "offerId")]
        public int OfferId { get; set; }

        /// <summary>
        /// Gets or sets the Wwid.
        /// </summary>
        /// <value>The Wwid.</value>
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        /// <summary>
        /// Gets or sets the Details.
        /// </summary>
        /// <value>The Details.</value>
        [JsonProperty(PropertyName = "details")]
        public string Details { get; set; }

        /// <summary>
        /// Gets or sets the Date.
        /// </summary>
        /// <value>The Date.</value>
        [JsonProperty(PropertyName = "date")]
        public string Date { get; set; }
    }

    /// <summary>
    /// Book Appointment Response
    /// </summary>
    public class BookAppointmentResponse
    {
        /// <summary>
        /// Gets or sets the Code.
        /// </summary>
        /// <value>The Code.</value>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the Message.
        /// </summary>
        /// <value>The Message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Edit Appointment
    /// </summary>
    public class EditAppointment
    {
        /// <summary>
        /// Gets or sets the SlotNumber.
        /// </summary>
        /// <value>The SlotNumber.</value>
        [JsonProperty(PropertyName = "newSlotNumber")]
        public int SlotNumber { get; set; }

        /// <summary>
        /// Gets or sets the AppointmentId.
        /// </summary>
        /// <value>The AppointmentId.</value>
        [JsonProperty(PropertyName = "appointmentId")]
        public int AppointmentId { get; set; }

        /// <summary>
        /// Gets or sets the Details.
        /// </summary>
        /// <value>The Details.</value>
        [JsonProperty(PropertyName = "details")]
        public string Details { get; set; }

        /// <summary>
        /// Gets or sets the OldDate.
        /// </summary>
        /// <value>The OldDate.</value>
        [JsonProperty(PropertyName = "oldDate")]
        public string OldDate { get; set; }
        /// <summary>
        /// Gets or sets the Date.
        /// </summary>
        /// <value>The Date.</value>
        [JsonProperty(PropertyName = "newDate")]
        public string Date { get; set; }

        /// <summary>
        /// Gets or sets the OldTime.
        /// </summary>
        /// <value>The OldTime.</value>
        [JsonProperty(PropertyName = "oldTime")]
        public string OldTime { get; set; }
        /// <summary>
        /// Gets or sets the Time.
        /// </summary>
        /// <value>The Time.</value>
        [JsonProperty(PropertyName = "newTime")]
        public string Time { get; set; }
        /// <summary>
        /// Gets or sets the OldSlotNumber.
        /// </summary>
        /// <value>The OldSlotNumber.</value>
        [JsonProperty(PropertyName = "oldSlotNumber")]
        public string OldSlotNumber { get; set; }
        /// <summary>
        /// Gets or sets the Message.
        /// </summary>
        /// <value>The Message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Post Feedback
    /// </summary>
    public class PostFeedback
    {
        /// <summary>
        /// Gets or sets the Appointment Id.
        /// </summary>
        /// <value>The Appointment Id.</value>
        [JsonProperty(PropertyName = "appointmentId")]
        public int FeedbackPostAppointmentId { get; set; }
        /// <summary>
        /// Gets or sets the post like.
        /// </summary>
        /// <value>The post liked.</value>
        [JsonProperty(PropertyName = "liked")]
        public int FeedbackPostLiked { get; set; }
        /// <summary>
        /// Gets or sets the feedback.
        /// </summary>
        /// <value>The feedback.</value>
        [JsonProperty(PropertyName = "feedback")]
        public string FeedbackPost { get; set; }
        /// <summary>
        /// Gets or sets the feedback desc.
        /// </summary>
        /// <value>The feedback desc.</value>
        [JsonProperty(PropertyName = "description")]
        public string FeedbackPostDesc { get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
        /// <summary>
        /// Gets or sets the Feedback Type.
        /// </summary>
        /// <value>The Feedback Type.</value>
        [JsonProperty(PropertyName = "type")]
        public string FeedbackType { get; set; }
    }

    /// <summary>
    /// Post Feedback Like
    /// </summary>
    public class PostFeedbackLike
    {
        /// <summary>
        /// Gets or sets the Appointment Id.
        /// </summary>
        /// <value>The Appointment Id.</value>
        [JsonProperty(PropertyName = "id")]
        public string FeedbackPostAppointmentId { get; set; }
        /// <summary>
        /// Gets or sets the post like.
        /// </summary>
        /// <value>The post liked.</value>
        [JsonProperty(PropertyName = "status")]
        public string FeedbackPostLiked { get; set; }
        /// <summary>
        /// Gets or sets the WWID.
        /// </summary>
        /// <value>The Wwid.</value>
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }
        /// <summary>
        /// Gets or sets the Feedback Type.
        /// </summary>
        /// <value>The Feedback Type.</value>
        [JsonProperty(PropertyName = "type")]
        public string FeedbackType { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Post Feedback Comment
    /// </summary>
    public class PostFeedbackComment
    {
        /// <summary>
        /// Gets or sets the Appointment Id.
        /// </summary>
        /// <value>The Appointment Id.</value>
        [JsonProperty(PropertyName = "id")]
        public string FeedbackPostAppointmentId { get; set; }
        /// <summary>
        /// Gets or sets the feedback.
        /// </summary>
        /// <value>The feedback.</value>
        [JsonProperty(PropertyName = "comments")]
        public string FeedbackPostDesc { get; set; }
        /// <summary>
        /// Gets or sets the Feedback Type.
        /// </summary>
        /// <value>The Feedback Type.</value>
        [JsonProperty(PropertyName = "type")]
        public string FeedbackType { get; set; }
        /// <summary>
        /// Gets or sets the Wwid.
        /// </summary>
        /// <value>The Wwid.</value>
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the CurrentTime.
        /// </summary>
        /// <value>The CurrentTime.</value>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime { get; set; } = DateTime.Now.ToString(Core.DateConstants.DateFormats.FullDateString);
    }

    /// <summary>
    /// Cancel Appointment
    /// </summary>
    public class CancelAppointment
    {
        /// <summary>
        /// Gets or sets the VendorServiceId.
        /// </summary>
        /// <value>The VendorServiceId.</value>
        [JsonProperty(PropertyName = "vendorServiceId")]
        public string VendorServiceId { get; set; }

        /// <summary>
        /// Gets or sets the SlotNumber.
        /// </summary>
        /// <value>The SlotNumber.</value>
        [JsonProperty(PropertyName = "slotNumber")]
        public int SlotNumber { get; set; }

        /// <summary>
        /// Gets or sets the categoryId.
        /// </summary>
        /// <value>The categoryId.</value>
        [JsonProperty(PropertyName = "categoryId")]
        public int CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the offerId.
        /// </summary>
        /// <value>The offerId.</value>
        [JsonProperty(PropertyName = "offerId")]
        public int OfferId { get; set; }

        /// <summary>
        /// Gets or sets the Wwid.
        /// </summary>
        /// <value>The Wwid.</value>
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        /// <summary>
        /// Gets or sets the Date.
        /// </summary>
        /// <value>The Date.</value>
        [JsonProperty(PropertyName = "date")]
        public string Date { get; set; }

        /// <summary>
        /// Gets or sets the Time.
        /// </summary>
        /// <value>The Time.</value>
        [JsonProperty(PropertyName = "time")]
        public string Time { get; set; }
        /// <summary>
        /// Gets or sets the Message.
        /// </summary>
        /// <value>The Message.</value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the AppointmentId.
        /// </summary>
        /// <value>The AppointmentId.</value>
        [JsonProperty(PropertyName = "appointmentId")]
        public int AppointmentId { get; set; }
    }

    /// <summary>
    /// TrendingOffer
    /// </summary>
    public class TrendingOffer
    {
        /// <summary>
        /// Gets or sets the OfferName.
        /// </summary>
        /// <value>The OfferName.</value>
        [JsonProperty(PropertyName = "trendingSubCategoryName")]
        public string OfferName { get; set; }
        /// <summary>
        /// Gets or sets the OfferPercentage.
        /// </summary>
        /// <value>The OfferPercentage.</value>
        [JsonProperty(PropertyName = "trendingSubCategoryOfferPerc")]
        public int OfferPercentage { get; set; }

        /// <summary>
        /// Gets or sets the ImagePath.
        /// </summary>
        /// <value>The ImagePath.</value>
        [JsonProperty(PropertyName = "trendingSubCategoryImages")]
        public List<string> ImagePath { get; set; }
    }

    /// <summary>
    /// Trending Offer List
    /// </summary>
    public class TrendingOfferList
    {
        /// <summary>
        /// Gets or sets the Trending Offers.
        /// </summary>
        /// <value>The Trending Offers.</value>
        [JsonProperty(PropertyName = "data")]
        public List<TrendingOffer> TrendingOffers { get; set; }
    }

    /// <summary>
    /// Categories List
    /// </summary>
    public class CategoriesList
    {
        /// <summary>
        /// Gets or sets the Categorie.
        /// </summary>
        /// <value>The Categorie.</value>
        [JsonProperty(PropertyName = "data")]
        public List<Categories> Categorie { get; set; }
    }

    /// <summary>
    /// Categories
    /// </summary>
    public class Categories : BindableBase
    {
        /// <summary>
        /// Gets or sets the Sub Categorie Name.
        /// </summary>
        /// <value>The Sub Categorie Name.</value>
        [JsonProperty(PropertyName = "serviceSubCategoryName")]
        public string ServiceSubCategoryName { get; set; }

        /// <summary>
        /// Gets or sets the Service Sub Categorie Id.
        /// </summary>
        /// <value>The Service Sub Categorie Id.</value>
        [JsonProperty(PropertyName = "serviceSubCategoryId")]
        public string ServiceSubCategoryId { get; set; }

        /// <summary>
        /// No JsonProperty attribute: Json.NET matches it only by name, and it stays null unless
        /// something assigns it.
        /// </summary>
        private string selectedColorr;
        /// <summary>
        /// Gets or sets the SelectedColorr.
        /// </summary>
        /// <value>The SelectedColorr.</value>
        public string SelectedColorr
        {
            get { return selectedColorr; }
            // Raised on every assignment, equal value or not. The property name is a string
            // literal that must follow any rename.
            set { selectedColorr = value; RaisePropertyChanged("SelectedColorr"); }
        }


        /// <summary>
        /// Starts null and is not tied to an explicit JSON key.
        /// </summary>
        private string selectedTabColor;
        /// <summary>
        /// Gets or sets the SelectedTabColor.
        /// </summary>
        /// <value>The SelectedTabColor.</value>
        public string SelectedTabColor
        {
            get { return selectedTabColor; }
            // Notifies on every set, even when the colour string is unchanged.
            set { selectedTabColor = value; RaisePropertyChanged("SelectedTabColor"); }
        }


        /// <summary>
        /// The width is held as a string, not a number, and stays null until assigned.
        /// </summary>
        private string buttonWidth;
        /// <summary>
        /// Gets or sets the ButtonWidth.
        /// </summary>
        /// <value>The ButtonWidth.</value>
        public string ButtonWidth
        {
            get { return buttonWidth; }
            // Every assignment raises PropertyChanged. The literal name must be kept in step with
            // the property.
            set { buttonWidth = value; RaisePropertyChanged("ButtonWidth"); }
        }
        /// <summary>
        /// Gets or sets the ServiceSubCategoryImg.
        /// </summary>
        /// <value>The ServiceSubCategoryImg.</value>
        [JsonProperty(PropertyName = "serviceSubCategoryimg")]
        public List<string> ServiceSubCategoryImgList { get; set; }
        /// <summary>
        /// Checks for null as well as empty, so a payload without "serviceSubCategoryimg" gives an
        /// empty string. Only the first image is used: ["x.png", "y.png"] gives "x.png". It is
        /// computed on each read and raises no change notification of its own.
        /// </summary>
        public string ServiceSubCategoryImg { get { if (ServiceSubCategoryImgList != null && ServiceSubCategoryImgList.Count > 0) { return ServiceSubCategoryImgList[0]; } else return ""; } }

        /// <summary>
        /// Starts unselected. With no JsonProperty attribute, Json.NET would fill it only from a
        /// key matching the name.
        /// </summary>
        private bool _IsSelected = false;
        /// <summary>
        /// Gets or sets a value indicating whether IsSelected.
        /// </summary>
        /// <value><c>true</c> if is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get { return _IsSelected; }
            // IsSelected here goes through SetProperty, so reassigning the current selection
            // raises nothing. The colour and width setters above notify on every assignment.
            set { SetProperty(ref _IsSelected, value, nameof(IsSelected)); }
        }

    }

    /// <summary>
    /// TimeSlot List
    /// </summary>
    public class TimeSlotList
    {
        /// <summary>
        /// Gets or sets the Time Slots.
        /// </summary>
        /// <value>The Time Slots.</value>
        [JsonProperty(PropertyName = "data")]
        public List<TimeSlot> TimeSlots { get; set; }
    }

    /// <summary>
    /// Time Slot
    /// </summary>
    public class TimeSlot
    {
        /// <summary>
        /// Gets or sets the DisplayTimeSlots.
        /// </summary>
        /// <value>The DisplayTimeSlots.</value>
        [JsonProperty(PropertyName = "displayTimeSlots")]
        public List<string> DisplayTimeSlots { get; set; }

        /// <summary>
        /// Gets or sets the Available Time Duration.
        /// </summary>
        /// <value>Available Time Duration.</value>
        [JsonProperty(PropertyName = "availableTimeDuration")]
        public string AvailableTimeDuration { get; set; }

        /// <summary>
        /// Gets or sets the Available Time Slots.
        /// </summary>
        /// <value>Available Time Slots.</value>
        [JsonProperty(PropertyName = "availableTimeSlots")]
        public List<AvailableTimeSlot> AvailableTimeSlots { get; set; }

        /// <summary>
        /// Gets or sets the Available Time Icon.
        /// </summary>
        /// <value>Available Time Icon.</value>
        [JsonProperty(PropertyName = "availableTimeIcon")]
        public string AvailableTimeIcon { get; set; }

        /// <summary>
        /// Gets or sets the Available Time Heading.
        /// </summary>
        /// <value>Available Time Heading.</value>
        [JsonProperty(PropertyName = "availableTimeHeading")]
        public string AvailableTimeHeading { get; set; }

        /// <summary>
        /// Gets or sets the HolidayDataList.
        /// </summary>
        /// <value>The HolidayDataList.</value>
        [JsonProperty(PropertyName = "holidayList")]
        public List<HolidayDataList> HolidayList { get; set; }

        /// <summary>
        /// Gets or sets the ImageSource.
        /// </summary>
        /// <value>the Image Source.</value>
        public string ImageSource { get; set; }

        /// <summary>
        /// Gets or sets the AvailableTime.
        /// </summary>
        /// <value>the Available Time.</value>
        public string AvailableTime { get; set; }

    }
    /// <summary>
    /// Holiday Data List
    /// </summary>
    public class HolidayDataList
    {
        /// <summary>
        /// Gets or sets the holiday remark.
        /// </summary>
        /// <value>The holiday remark.</value>
        [JsonProperty(PropertyName = "holidayRemark")]
        public string HolidayRemark { get; set; }

        /// <summary>
        /// Gets or sets the holiday day.
        /// </summary>
        /// <value>The holiday day.</value>
        [JsonProperty(PropertyName = "holidayDay")]
        public string HolidayDay { get; set; }

        /// <summary>
        /// Gets or sets the holiday date.
        /// </summary>
        /// <value>The holiday date.</value>
        [JsonProperty(PropertyName = "holidayDate")]
        public string HolidayDate { get; set; }
    }
    /// <summary>
    /// Date Slot
    /// </summary>
    public class DateSlot
    {
        /// <summary>
        /// Gets or sets the DateLabel.
        /// </summary>
        /// <value>The DateLabel.</value>
        public string DateLabel { get; set; }
        /// <summary>
        /// Gets or sets the DayLabel.
        /// </summary>
        /// <value>The DayLabel.</value>
        public string DayLabel { get; set; }
        /// <summary>
        /// Gets or sets the DayOpacity.
        /// </summary>
        /// <value>The DayOpacity.</value>
        public string DayOpacity { get; set; }
        /// <summary>
        /// Gets or sets the DateOpacity.
        /// </summary>
        /// <value>The DateOpacity.</value>
        public string DateOpacity { get; set; }
        /// <summary>
        /// Gets or sets the DayColor.
        /// </summary>
        /// <value>The DayColor.</value>
        public string DayColor { get; set; }
    }
    /// <summary>
    /// Available Time Slot
    /// </summary>
    public class AvailableTimeSlot
    {
        /// <summary>
        /// Gets or sets the slot time.
        /// </summary>
        /// <value>The slot time.</value>
        [JsonProperty(PropertyName = "slotTime")]
        public string SlotTime { get; set; }

        /// <summary>
        /// Gets or sets the slot number.
        /// </summary>
        /// <value>The slot number.</value>
        [JsonProperty(PropertyName = "slotNumber")]
        public int SlotNumber { get; set; }


        /// <summary>
        /// Gets the slot number string.
        /// </summary>
        /// <value>The slot number string.</value>
        public string SlotNumberStr { get { return SlotNumber.ToString(); } }

        /// <summary>
        /// Gets or sets the week day.
        /// </summary>
        /// <value>The week day.</value>
        [JsonProperty(PropertyName = "WeekDay")]
        public string WeekDay { get; set; }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>The color of the background.</value>
        [JsonProperty(PropertyName = "BackgroundColor")]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>The color of the text.</value>
        [JsonProperty(PropertyName = "TextColor")]
        public string TextColor { get; set; }

        /// <summary>
        /// Gets or sets the slot date.
        /// </summary>
        /// <value>The slot date.</value>
        [JsonProperty(PropertyName = "slotDate")]
        public string SlotDate { get; set; }
    }
   
}
