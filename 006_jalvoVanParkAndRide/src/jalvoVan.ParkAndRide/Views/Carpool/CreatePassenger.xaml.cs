/*
 * Code-behind for a carpool passenger creation page. The constructor limits both date pickers to a
 * window from now to three months ahead, shows the navigation bar only on iOS and UWP, and tells
 * Android to resize the window for the soft keyboard. On UWP, each of two time pickers sets its
 * own flag when it gains focus. After that, its Time changes are normalized through a
 * seconds-format string and passed to the bound view model as a home or office time. Leaving the
 * page clears a shared location flag, and the back button is handed to the view model.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using jalvoVan.Core;
using jalvoVan.Core.Controls;

using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.ViewModels;
using jalvoVan.ParkAndRide.ViewModels.Carpool;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreatePassenger : CustomContentPage
    {
        /// <summary>
        /// Set on UWP once the first time picker gains focus and never reset here, so every later
        /// Time change of that picker is forwarded.
        /// </summary>
        private bool myTimeFromPickerSelected = false;
        private bool myTimeToPickerSelected = false;
        public CreatePassenger()
        {
            InitializeComponent();
            DayList.ItemTemplate = CreateDayTemplate();
            // Both pickers share a range fixed at construction: from the current moment to three
            // months later.
            startDatePicker.MinimumDate = DateTime.Now;
            EndDatePicker.MinimumDate = DateTime.Now;
            startDatePicker.MaximumDate = DateTime.Now.AddMonths(3);
            EndDatePicker.MaximumDate = DateTime.Now.AddMonths(3);
            // Hidden by default, then shown again for iOS and UWP, so other platforms such as
            // Android keep it hidden.
            NavigationPage.SetHasNavigationBar(this, false);
            switch (Device.RuntimePlatform)
            {

                case Device.iOS:
                    NavigationPage.SetHasNavigationBar(this, true);
                    break;
                case Device.UWP:
                    NavigationPage.SetHasNavigationBar(this, true);
                    break;
            }
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }
        protected override void OnDisappearing() 
        {
            base.OnDisappearing();
            // The shared singleton flag is cleared every time this page disappears.
            ParkAndRideAppData.GetInstance.isFromLocation = false;
        }

        private void StartDatePicker_Focused(object sender, FocusEventArgs e)
        {
        }
        private void StartDatePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        private void EndDatePicker_Focused(object sender, FocusEventArgs e)
        {
        }
        private void EndDatePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void TimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Time changes made before the user focused the picker, such as initial binding, are
            // ignored because the flag is still false.
            if (Device.RuntimePlatform == Device.UWP && e.PropertyName == Xamarin.Forms.TimePicker.TimeProperty.PropertyName && myTimeFromPickerSelected)
            {
                var myTimePicker = sender as Xamarin.Forms.TimePicker;
                var t = myTimePicker.Time;
                // Adding today's date gives a DateTime that can be formatted. If the reparse
                // fails, the picker keeps its time, but that time is still forwarded below.
                var dateTimeWithDateAndTime = DateTime.Today + t;
                if (DateTime.TryParseExact(dateTimeWithDateAndTime.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds), DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime myDateTime))
                {
                    TimeSpan pickerTime = myDateTime.TimeOfDay;
                    // Assigning a different Time can raise this handler again with the normalized
                    // value.
                    myTimePicker.Time = pickerTime;
                }
                (BindingContext as BaseCreateViewModel).SetHomeTime(myTimePicker);
            }
        }

        private void TimePicker_Focused(object sender, FocusEventArgs e)
        {
           if (Device.RuntimePlatform == Device.UWP)
            {
                myTimeFromPickerSelected = true;
            }
        }

        private void TimePickerPicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Mirrors the handler above for the second picker, gated by its own focus flag and
            // forwarded to SetOfficeTime.
            if (Device.RuntimePlatform == Device.UWP && e.PropertyName == Xamarin.Forms.TimePicker.TimeProperty.PropertyName && myTimeToPickerSelected)
            {
                var myTimePicker = sender as Xamarin.Forms.TimePicker;
                var t = myTimePicker.Time;
                var dateTimeWithDateAndTime = DateTime.Today + t;
                if (DateTime.TryParseExact(dateTimeWithDateAndTime.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds), DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime myDateTime))
                {
                    TimeSpan pickerTime = myDateTime.TimeOfDay;
                    myTimePicker.Time = pickerTime;
                }
                (BindingContext as BaseCreateViewModel).SetOfficeTime(myTimePicker);
            }

        }

        private void TimePickerPicker_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                myTimeToPickerSelected = true;
            }
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as CreatePassengerVM).BackButtonAction();
            // Returning true consumes the back press, so the default navigation pop does not run
            // and the view model's action decides what happens.
            return true;
        }


    }
}
