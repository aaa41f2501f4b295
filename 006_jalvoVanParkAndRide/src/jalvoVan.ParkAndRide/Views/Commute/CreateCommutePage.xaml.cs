/*
 * Code-behind for the commute creation page: it sets up the day list template, shows or hides the
 * navigation bar by platform and, on UWP only, passes time picker changes to the bound view model.
 * Focus handlers set flags so that the property-change handlers act only after the user has
 * focused that picker. The handler then round-trips the time through a formatted string, writes it
 * back to the picker, and calls SetHomeTime or SetOfficeTime. The page also takes over the back
 * button.
 */
using jalvoVan.Core;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.ParkAndRide.ViewModels;
using jalvoVan.ParkAndRide.ViewModels.Commute;
using Prism.Services;
using System;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateCommutePage : ContentPage
    {
        #region --- Instance fields ---
        /// <summary>
        /// Set on UWP when the home time picker first gets focus and not cleared anywhere here, so
        /// Time changes before that, such as binding values at load, are ignored.
        /// </summary>
        bool myTimeFromPickerSelected;
        bool myTimeToPickerSelected;
        #endregion

        #region --- Constructor ---
        public CreateCommutePage()
        {
            InitializeComponent();
            // InitializeComponent must run first so that DayList exists when its item template is
            // replaced in code.
            DayList.ItemTemplate = CreateDayItemTemplate();
            
            // UWP keeps the navigation bar, and the return skips the hide call that every other
            // platform gets.
            if (Device.RuntimePlatform == Device.UWP)
            {
                NavigationPage.SetHasNavigationBar(this, true);
                return;
            }
            NavigationPage.SetHasNavigationBar(this, false);//xamarin forms 4.5 bug fix
        }
        #endregion

        #region --- Event handler ---

        private void TimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName && myTimeFromPickerSelected)
                {
                    var picker = (TimePicker)sender;
                    TimeSpan oldTime = picker.Time;

                    // convert time since 00:00:00
                    DateTime ts = DateTime.Today + oldTime;

                    // parse (that is actually '12-hour' to '24-hour')
                    DateTime newDate;
                    // Formats today's date plus the picked time and parses it back with the same
                    // format under the invariant culture; if parsing succeeds the picker gets the
                    // parsed time of day, otherwise it keeps its current value.
                    if (DateTime.TryParseExact(ts.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds), DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out newDate))
                    {
                        // set new time
                        TimeSpan newTime = newDate.TimeOfDay;
                        picker.Time = newTime;
                    }

                    var vm = BindingContext as BaseCreateViewModel;
                    // Passes the picker, with its updated time, to the view model as the home
                    // time.
                    vm.SetHomeTime(picker);
                }
            }
        }

        void TimePicker_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                myTimeFromPickerSelected = true;
            }
        }

        private void TimePickerPicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                // Same steps as the home picker handler, gated by the office picker's own focus
                // flag.
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName && myTimeToPickerSelected)
                {
                    var picker = (TimePicker)sender;
                    TimeSpan oldTime = picker.Time;

                    // convert time since 00:00:00
                    DateTime ts = DateTime.Today + oldTime;

                    // parse (that is actually '12-hour' to '24-hour')
                    DateTime newDate;
                    if (DateTime.TryParseExact(ts.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds), DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out newDate))
                    {
                        // set new time
                        TimeSpan newTime = newDate.TimeOfDay;
                        picker.Time = newTime;
                    }

                    var vm = BindingContext as BaseCreateViewModel;
                    vm.SetOfficeTime(picker);
                }
            }
        }

        void TimePickerPicker_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                myTimeToPickerSelected = true;
            }
        }

        #endregion
        protected override bool OnBackButtonPressed()
        {
            var vm = BindingContext as CreateCommuteViewModel;
            if (vm != null)
            {
                var vm1 = BindingContext as BaseCreateViewModel;
                // Runs only when the context is a CreateCommuteViewModel, whose NavParams go to
                // NotificationCancelAction with a new object as the sender.
                vm1.NotificationCancelAction(new object(), vm.NavParams );
            }
            // Returning true marks the press as handled, so the default back navigation does not
            // run.
            return true;
        }
    }
}
