/*
 * Top-tab container for room control whose constructor resets shared selection state: floor number
 * to 1111, room to the default label, and the cached floor and room lists to null.
 */
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;

namespace jalvoVan.Bulletin.RoomControl.Views
{
    public partial class RoomControlTabbedPage : TabTopPageCore
    {
        public RoomControlTabbedPage()
        {
            InitializeComponent();
            BulletinAppData.GetInstance.FloorNo = 1111;
            BulletinAppData.GetInstance.SelectedRoom = AppResources.Room;
            BulletinAppData.GetInstance.FloorList = null;
            BulletinAppData.GetInstance.RoomsList = null;
        }
    }
}
