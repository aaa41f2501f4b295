/*
 * Holds bulletin-screen state that is shared across the app in one lazily created instance: the
 * group name and ID, floor and room selections, categories, post counts and edit flags. Callers
 * can reach it only through GetInstance, because the constructor is private. Every property can be
 * set freely, so any reader sees whatever the last writer stored. IsPublicDisplaysEnabled is the
 * exception: it is static and lives outside that instance.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using jalvoVan.Bulletin.Models;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;

namespace jalvoVan.Bulletin
{
    [ExcludeFromCodeCoverage]
    public sealed class BulletinAppData
    {
        /// <summary>
        /// Null until GetInstance is first read; after that, every caller gets this same object.
        /// </summary>
        private static BulletinAppData instance;

        public string BulletinGroupName { get; set; } = string.Empty;
        public string BulletingGroupID { get; set; } = string.Empty;
        public string PathSeperator { get; set; } = "/";
        public int FloorNo { get; set; } = 1111;
        public List<BulletinCategories> Categories
        {
            get; set;
        }
        public ObservableCollection<BulletinCategories> CategoriesList
        {
            get; set;
        }
        public List<FloorDetails> Floors
        {
            get; set;
        }
        public string BulletinGroupUserName
        {
            get; set;
        }
        public string FromCreateOrEditPost
        {
            get; set;
        }
        public bool IsPickerTapped
        {
            get; set;
        }
        public bool IsPostEdit
        {
            get; set;
        }
        public int MyActivePostsCount
        {
            get; set;
        }
        public int MaxPostCount
        {
            get; set;
        }
        public string SelectedRoom
        {
            get; set;
        }
        public string SelectedEntityRoom
        {
            get; set;
        }
        public List<FloorWiseRoomDetails> RoomsList
        {
            get; set;
        }
        public string SelectedPage { get; set; } = AppResources.AirConditioning;
        List<FloorDetails> _FloorList;
        /// <summary>
        /// Backed by an explicit field, but it behaves like the auto-properties around it, with no
        /// checks or copying on get or set.
        /// </summary>
        public List<FloorDetails> FloorList { get => _FloorList; set => _FloorList = value; }

        /// <summary>
        /// Static, so it is read and written on the class itself, without going through
        /// GetInstance.
        /// </summary>
        public static bool IsPublicDisplaysEnabled { get; set; }

        BulletinAppData()
        {

        }

        /// <summary>
        /// The first read creates the instance, and every later read returns that same object.
        /// </summary>
        public static BulletinAppData GetInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BulletinAppData();
                }
                return instance;
            }
        }
    }

}
