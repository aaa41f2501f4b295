/*
 * Declares the AboutUsPartial controls as private fields: a service carousel; name, description,
 * location, status and hours labels; an event list and timetable; an owner card; and phone and
 * email frames with their labels. Nothing in this part assigns them, so each field is null until
 * it is set.
 */
using CarouselView.FormsPlugin.Abstractions;
using ImageCircle.Forms.Plugin.Abstractions;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;

namespace jalvoVan.Services.Views.Partials
{
    public partial class AboutUsPartial
    {
        private CarouselViewControl serviceCarousel;
        private Label serviceName;
        private Label serviceDescription;
        private Label ownerShopLocation;
        private StackLayout statusStack;
        private Label serviceStatus;
        private Label serviceHoursLeft;
        private StackLayout serviceHourstack;
        private ListViewWithoutScroll listView;
        private StackLayout eventStack;
        private CustomListView eventTimeTable;
        private Label eventClose;
        private Frame mainFrame;
        private Frame emailCardOne;
        private CircleImage overviewImage;
        private Label overviewName;
        private Frame phoneFrame;
        private Label phoneNumberLabel;
        private Frame emailFrame;
        private Label emailLabel;
    }
}
