/*
 * Holds the data a home or featured card binds to, along with small item types for its lists.
 * CardLayout derives from BindableBase, but only the chart, remove-button and traffic-height
 * properties raise PropertyChanged; the rest are plain auto-properties, so changing them after the
 * card is bound does not refresh the view and they are best filled before binding. The item
 * classes SliderData, SpecialFoodForToday, TrafficData, FDCategorie and SpecialSubCategoryOffers
 * carry display strings only, prices and like counts included, with no parsing or checks.
 */
using jalvoVan.Models;
using Microcharts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Mvvm;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UltimateXF.Widget.Charts.Models.BarChart;
using Xamarin.Essentials;
using Xamarin.Forms;
using jalvoVan.Services;

namespace jalvoVan
{
    //Card Layout
    public class CardLayout : BindableBase
    {
        public string Title { get; set; }

        public string Text { get; set; }

        public string Description { get; set; }

        public FeaturedTemplates Type { get; set; }

        public string Image { get; set; }

        public ImageSource ImageSrc { get; set; }

        /// <summary>
        /// Plain property: toggling it after binding raises no change notification.
        /// </summary>
        public bool ShowShimmer { get; set; }

        // Parking Data For Booked
        public string Car_ZoneName { get; set; }
        /// <summary>
        /// Booked-parking details are kept as separate strings; nothing here requires them to be
        /// set together.
        /// </summary>
        public string Car_Floor { get; set; }
        public string Commute_Type { get; set; }
        public string Car_Slot { get; set; }
        public string Car_Plnu { get; set; }

        public Microcharts.BarChart MyBarChart { get; set; }
        public DonutChart DonutGraph { get; set; }

        /// <summary>
        /// The setter raises the event even when the same chart is assigned again, so bindings
        /// always re-read it.
        /// </summary>
        private Microcharts.BarChart _MyLiveBarChart;
        public Microcharts.BarChart MyLiveBarChart
        {
            get { return _MyLiveBarChart; }
            set
            {
                _MyLiveBarChart = value;
                // The property name is passed as a literal, so renaming the property without this
                // string would stop the view from updating.
                RaisePropertyChanged("MyLiveBarChart");
            }
        }

        private BarChartData _ultimateBarChartData;
        public BarChartData UltimateBarChartData
        {
            get { return _ultimateBarChartData; }
            set
            {
                _ultimateBarChartData = value;
                RaisePropertyChanged("UltimateBarChartData");
            }
        }

        /// <summary>
        /// Replacing the whole collection raises this event; adding or removing items relies on
        /// ObservableCollection's own notifications instead.
        /// </summary>
        private ObservableCollection<GraphModel> _liveProgressChart;
        public ObservableCollection<GraphModel> LiveProgressChart
        {
            get { return _liveProgressChart; }
            set
            {
                _liveProgressChart = value;
                RaisePropertyChanged("LiveProgressChart");
            }
        }
        //restaurant chart
        private ObservableCollection<RestaurantGraphModel> _restaurantChart;
        public ObservableCollection<RestaurantGraphModel> RestaurantChart
        {
            get { return _restaurantChart; }
            set
            {
                _restaurantChart = value;
                RaisePropertyChanged("RestaurantChart");
            }
        }

        private bool _isRemoveCardButtonVisible;
        public bool IsRemoveCardButtonVisible
        {
            get
            {
                return _isRemoveCardButtonVisible;
            }
            set
            {
                _isRemoveCardButtonVisible = value;
                RaisePropertyChanged("IsRemoveCardButtonVisible");
            }
        }

        /// <summary>
        /// Unlike MyLiveBarChart, this chart and MyBarChart raise nothing when reassigned.
        /// </summary>
        public Microcharts.BarChart MyFoodBarChart { get; set; }
        public List<string> FDCategorieList { get; set; }

        public List<SpecialSubCategoryOffers> SpecialOffersList { get; set; }

        public List<SpecialFoodForToday> SpecialFoodForTodayList { get; set; }
        public List<SliderData> SliderDataList { get; set; }
        public List<TrafficData> TrafficDataList { get; set; }
        public string LocationData { get; set; }
        public string ID { get; set; }

        int trafficListHeight;
        /// <summary>
        /// Raises a change event so a view can resize the traffic list after TrafficDataList, which
        /// itself raises nothing, has been filled.
        /// </summary>
        public int TrafficListHeight
        {
            get
            {
                return trafficListHeight;
            }
            set
            {
                trafficListHeight = value;
                RaisePropertyChanged("TrafficListHeight");
            }
        }
    }

    public class SliderData
    {
        public string AppointmentName { get; set; }
        public string AppointmentLocation { get; set; }
        public string CreatorImage { get; set; }
        public string CreatorName { get; set; }
        public string CreatorInitial { get; set; }
        public string ReleventLocations { get; set; }
    }
    public class SpecialFoodForToday
    {
        public string FoodDinFoodImageUrl { get; set; }
        public string FoodDinFoodPrice { get; set; }
        public string FoodDinFoodTitle { get; set; }

        public string FoodCategory { get; set; }

        public string FoodDinLikes { get; set; }
    }

    /// <summary>
    /// Derives from BindableBase, but neither property raises a notification, so values should be
    /// set before display.
    /// </summary>
    public class TrafficData : BindableBase
    {
        public string CityName { get; set; }
        public string Color { get; set; }

    }
    public class FDCategorie
    {
        public string FDCategoryTitle { get; set; }
        public string FDCategoryID { get; set; }
    }
    public class SpecialSubCategoryOffers
    {
        /// <summary>
        /// Prices and durations are kept as display strings, so any arithmetic must parse them
        /// first.
        /// </summary>
        public String SpecialImagePath { get; set; }
        public String SpecialOfferActualPrice { get; set; }
        public String SpecialofferingPrice { get; set; }
        public String OfferDescc { get; set; }
        public String SpecialOfferingName { get; set; }
        public String SpecialDiscountOfferDuration { get; set; }
    }
}
