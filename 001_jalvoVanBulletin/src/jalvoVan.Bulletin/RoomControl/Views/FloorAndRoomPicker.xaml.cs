/*
 * Popup list for picking either a floor or a room, chosen by the name passed in. It stores the
 * pick in shared app data, broadcasts it through MessagingCenter and then closes itself. The
 * constructor and the tap handler branch on the same title string, so that name decides both which
 * list is shown and which message is sent. While the popup is open, CoreAppData.RgPluginWait stays
 * true; closing resets it and detaches the list.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.RoomControl.Views
{

    public partial class FloorAndRoomPicker : PopupPage
    {
        private readonly string title;
        public FloorAndRoomPicker(string name, List<FloorDetails> floorList, List<FloorWiseRoomDetails> roomsList)
        {
            InitializeComponent();
            title = name;
            if (name == AppResources.Floor)
            {
                label.Text = AppResources.Selectfloorcampus;
                listView.ItemsSource = floorList;
            }
            // A name matching neither AppResources.Floor nor "Rooms" leaves the label and the list
            // unset.
            if (name == "Rooms")
            {
                label.Text = "Select room";
                listView.ItemsSource = roomsList;
            }
        }
        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (title == AppResources.Floor)
                {
                    // If the tapped item is not a FloorDetails, data is null and reading FloorId
                    // throws, so the error goes to analytics and PopAsync is skipped, leaving the
                    // popup open.
                    var data = e.Item as FloorDetails;
                    BulletinAppData.GetInstance.FloorNo = data.FloorId;
                    MessagingCenter.Send(this, "RoomControlFloorDetails", data);
                }
                if (title == "Rooms")
                {
                    var data = e.Item as FloorWiseRoomDetails;
                    BulletinAppData.GetInstance.SelectedRoom = data.RoomName;                    
                    MessagingCenter.Send(this, "RoomControlRoomDetails", data);
                }
                PopupNavigation.Instance.PopAsync();
            }
            catch (System.Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CoreAppData.RgPluginWait = true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CoreAppData.RgPluginWait = false;
            // Detaching ItemsSource drops the list reference once the popup is gone.
            listView.ItemsSource = null;
        }
    }
}
