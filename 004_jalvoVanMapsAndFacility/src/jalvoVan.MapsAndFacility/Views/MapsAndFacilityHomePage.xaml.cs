/*
 * Code-behind for a page that gives its category, room, meeting-room and person lists their item
 * templates, and keeps a static reference to its web view in MapsAndFacilityAppData. Back presses
 * go to the bound view model.
 */
using System.ComponentModel;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.MapsAndFacility.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.MapsAndFacility.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapsAndFacilityHomePage : ContentPage {
        public MapsAndFacilityHomePage() {
            InitializeComponent();
            categoryList.ItemTemplate = CreateCategoryTemplate();
            // One DataTemplate, built from a RoomCellTemplate holding this page, serves both room
            // lists.
            homeRoomList.ItemTemplate = floorRoomList.ItemTemplate = new DataTemplate(new RoomCellTemplate(this).LoadDataTemplate);
            meetingRoomList.ItemTemplate = LoadDataTemplate();
            personList.ItemTemplate = CreatePersonCellTemplate();
            // Must follow InitializeComponent, which creates webView from the XAML.
            MapsAndFacilityAppData.webView = webView;
        }
        protected override bool OnBackButtonPressed() {
            (BindingContext as MapsAndFacilityHomeViewModel).GoBackMethod();
            // Returning true marks the press as handled, so the platform does not pop the page
            // itself.
            return true;
        }
        private void webView_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            MapsAndFacilityAppData.webView = sender as CustomWebView;
        }
    }
}
