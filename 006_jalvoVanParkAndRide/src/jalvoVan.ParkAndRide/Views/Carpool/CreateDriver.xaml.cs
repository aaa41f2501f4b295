/*
 * Code-behind for the page where a driver sets up a carpool offer. The constructor limits both
 * date pickers to the span from now to three months ahead and shows the navigation bar only on iOS
 * and UWP. On UWP only, focusing a time picker sets a flag. Later Time changes on that picker are
 * then passed through the shared time-with-seconds format and handed to the view model as the home
 * or office time. The back button and page exit are also routed to the view model and shared app
 * data.
 */
using jalvoVan.Core;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.ParkAndRide.ViewModels;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateDriver : CustomContentPage
    {
        /// <summary>
        /// Set when the home time picker gains focus on UWP; nothing in this page clears it.
        /// </summary>
        private bool myTimeFromPickerSelected;
        /// <summary>
        /// Same as the home flag, but for the office time picker.
        /// </summary>
        private bool myTimeToPickerSelected;
        public CreateDriver()
        {
            InitializeComponent();
            DayList.ItemTemplate = CreateDayItemTemplate();
            startDatePicker.MinimumDate = DateTime.Now;
            EndDatePicker.MinimumDate = DateTime.Now;
            startDatePicker.MaximumDate = DateTime.Now.AddMonths(3);
            EndDatePicker.MaximumDate = DateTime.Now.AddMonths(3);
            // Hidden by default; the switch below turns the bar back on for iOS and UWP.
            NavigationPage.SetHasNavigationBar(this, false);
            switch (Device.RuntimePlatform)
            {
                case "iOS":
                    NavigationPage.SetHasNavigationBar(this, true);
                    break;
                case "UWP":
                    NavigationPage.SetHasNavigationBar(this, true);
                    break;

                default:
                    break;
            }

            // This is set on the Application, so the resize mode applies app-wide, not only while
            // this page is shown.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);

        }

        void StartDatePicker_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {

        }

        void StartDatePicker_PropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        void EndDatePicker_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
        }

        void EndDatePicker_PropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        void TimePicker_PropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The flag means changes made before the user first focused the picker are not
            // forwarded.
            if (Device.RuntimePlatform == "UWP" && e.PropertyName == TimePicker.TimeProperty.PropertyName && myTimeFromPickerSelected)
            {

                var timr = sender as TimePicker;

                var selectedTime = timr.Time;

                DateTime dateTimeWithDateAndTime = DateTime.Today + selectedTime;

                DateTime formatedDateTime;
                // The time is written out and parsed back with the same format, so the picker
                // keeps only what that format holds.
                if (DateTime.TryParseExact(dateTimeWithDateAndTime.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds), DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out formatedDateTime))
                {

                    var ts = formatedDateTime.TimeOfDay;

                    // This raises Time again only if the value changed, so the handler re-enters
                    // at most with an already normalized time.
                    timr.Time = ts;

                }
                (BindingContext as BaseCreateViewModel).SetHomeTime(timr);
            }

        }

        void TimePicker_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {

            if (Device.RuntimePlatform == "UWP")
            {
                myTimeFromPickerSelected = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears the shared flag on the app data singleton whenever this page leaves view.
            ParkAndRideAppData.GetInstance.isFromLocation = false;
        }


        void TimePickerPicker_PropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Device.RuntimePlatform == "UWP" && e.PropertyName == TimePicker.TimeProperty.PropertyName && myTimeToPickerSelected)
            {

                var timr = sender as TimePicker;

                var selectedTime = timr.Time;

                DateTime dateTimeWithDateAndTime = DateTime.Today + selectedTime;

                DateTime formatedDateTime;
                // The same round trip as the home handler, but for the office time.
                if (DateTime.TryParseExact(dateTimeWithDateAndTime.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds), DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out formatedDateTime))
                {

                    var ts = formatedDateTime.TimeOfDay;

                    timr.Time = ts;

                }
                (BindingContext as BaseCreateViewModel).SetOfficeTime(timr);
            }

        }

        void TimePickerPicker_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Device.RuntimePlatform == "UWP")
            {
                myTimeToPickerSelected = true;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as CreateDriverVM).BackButtonAction();
            // Returning true marks the press as handled, so the page is not popped by default; the
            // view model's back action decides instead.
            return true;
        }
    }
}
