/*
 * Shows a popup that lists buildings, floors, room types or capacities, chosen by comparing the
 * name passed in against localized resource strings. The constructor fills one list view and
 * stores the name. The tap handler checks the same name again to cast the tapped item to the
 * matching type, hands it to the callback, and closes the popup. On UWP a separate list view with
 * an explicit height is used. While the popup is visible, CoreAppData.RgPluginWait is true.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using jalvoVan.Core.CustomException;
using jalvoVan.MapsAndFacility.Models;
using jalvoVan.Core.Models;
using Rg.Plugins.Popup.Pages;

namespace jalvoVan.MapsAndFacility.Views
{
    public partial class FilterListPopupPage : PopupPage
    {
        /// <summary>
        /// Kept so the tap handler takes the same branch the constructor chose.
        /// </summary>
        private readonly string title;
        /// <summary>
        /// Called with true and the tapped item, cast to the type of the list shown.
        /// </summary>
        public event Action<bool, Object> CallBack;


        public FilterListPopupPage(string name,List<CampusBuildingListDetails> buildingList,List<FloorDetails> floorList
            ,List<RoomTypeBasedOnFloorListDetails> typeList ,List<RoomCapacityBasedOnFloorListDetails> cacityList,Action<bool, Object> callBack)
        {
            InitializeComponent();
            CallBack = callBack;
            // Both views are cleared first, so only the one chosen below gets items; if the name
            // matches no resource string, both stay empty and the label keeps its XAML text.
            zoneListView.ItemsSource = null;
            uwpZoneListView.ItemsSource = null;
            title = name;
            if (name == Core.Resources.AppResources.building)
            {
                label.Text = Core.Resources.AppResources.Selectbuilding;
                if(Device.RuntimePlatform == "UWP")
                {
                    // Height grows with the item count, for example 4 buildings give 4 * 50 = 200,
                    // and an empty list gives 0.
                    uwpZoneListView.HeightRequest = buildingList.Count * 50;
                    uwpZoneListView.ItemsSource = buildingList;
                }
                else
                {
                    zoneListView.ItemsSource = buildingList;
                }
            }
            if (name == Core.Resources.AppResources.Floor)
            {
                label.Text = Core.Resources.AppResources.Selectfloorcampus;
                if (Device.RuntimePlatform == "UWP")
                {   
                    // Floors get a fixed height of 350 whatever their count.
                    uwpZoneListView.HeightRequest = 350;
                    uwpZoneListView.ItemsSource = floorList;
                }
                else
                {
                    zoneListView.ItemsSource = floorList;
                }
            }
            if (name == Core.Resources.AppResources.Type)
            {
                label.Text = Core.Resources.AppResources.Selectroomtype;
                if (Device.RuntimePlatform == "UWP")
                {
                    uwpZoneListView.HeightRequest = typeList.Count * 50;
                    uwpZoneListView.ItemsSource = typeList;
                }
                else
                {
                    zoneListView.ItemsSource = typeList;
                }
            }
            if (name == Core.Resources.AppResources.Capacity)
            {
                label.Text = Core.Resources.AppResources.Selectroomcapacity;
                if (Device.RuntimePlatform == "UWP")
                {
                    uwpZoneListView.HeightRequest = cacityList.Count * 50;
                    uwpZoneListView.ItemsSource = cacityList;
                }
                else
                {
                    zoneListView.ItemsSource = cacityList;
                }
            }

        }

        /// <summary>
        /// Each branch casts with "as", so an item of another type reaches the callback as null.
        /// </summary>
        void ZoneListView_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                if (title == Core.Resources.AppResources.building)
                {
                    var dataFromSelectedItem = e.Item as CampusBuildingListDetails;
                    CallBack.Invoke(true, dataFromSelectedItem);
                }
                if (title == Core.Resources.AppResources.Floor)
                {
                    var dataFromSelectedItem = e.Item as FloorDetails;
                    CallBack.Invoke(true, dataFromSelectedItem);
                }
                if (title == Core.Resources.AppResources.Type)
                {
                    var dataFromSelectedItem = e.Item as RoomTypeBasedOnFloorListDetails;
                    CallBack.Invoke(true, dataFromSelectedItem);
                }
                if (title == Core.Resources.AppResources.Capacity)
                {
                    var dataFromSelectedItem = e.Item as RoomCapacityBasedOnFloorListDetails;
                    CallBack.Invoke(true, dataFromSelectedItem);
                }
                // Closes the popup after the callback, even when no branch matched.
                PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                // Errors are sent to analytics, not rethrown; if the callback throws, PopAsync is
                // skipped and the popup stays open.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set while the popup is shown; OnDisappearing clears it.
            Core.CoreAppData.RgPluginWait = true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Core.CoreAppData.RgPluginWait = false;
            // Both item sources are dropped on hide, so the next popup starts empty.
            zoneListView.ItemsSource = null;
            uwpZoneListView.ItemsSource = null;
        }
    }
}
