/*
 * Code-behind for the commute page: it caps the departure date, sets the two list templates, sends
 * the back button to the view model, and adds handling that runs only on UWP. On UWP the from/to
 * entries get a handler that runs once per appearance, and focusing the time picker arms a flag.
 * Once the flag is set, each Time change is passed through the seconds time format and then, on
 * the main thread, checked against the departure date before the view model gets it or an alert is
 * shown.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.ParkAndRide.ViewModels.Commute;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommuteMainPage : ContentPage
    {
        /// <summary>
        /// Set only on UWP when the time picker is focused and never cleared here, so every later
        /// Time change is handled.
        /// </summary>
        private bool myTimeFromPickerSelected;
        public CommuteMainPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, true);
            // Computed once, when the page is built.
            DatePicker.MaximumDate = DateTime.Now.AddMonths(1);
            CommuteListView.ItemTemplate = CreateTravelInfoTemplate();
            SuggestedRidesListView.ItemTemplate = new DataTemplate(CreateCommuteOptionCell);
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as CommuteMainViewModel).GoBackMethod();
            // Returning true stops the default back navigation, leaving it to the view model.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == "UWP")
            {
                // Each appearance attaches these again, because the handler detaches itself after
                // its first call.
                fromEntry.TextChanged += TextChanged_Handler;
                toEntry.TextChanged += TextChanged_Handler;
            }
        }

        void TextChanged_Handler(object sender, TextChangedEventArgs e)
        {
            var source = sender as Entry;
            // Focus and then Unfocus run only for non-empty text; the handler is removed either
            // way.
            if (source.Text != string.Empty)
            {
                source.Focus();
                source.Unfocus();
            }
            source.TextChanged -= TextChanged_Handler;
        }

        void TimePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Device.RuntimePlatform == "UWP" &&
                            e.PropertyName == TimePicker.TimeProperty.PropertyName && myTimeFromPickerSelected == true)
            {
                var _timePicker = (sender as TimePicker);
                TimeSpan time = _timePicker.Time;

                DateTime date = DateTime.Today + time;

                DateTime dt;
                // Sets Time back to the parsed time of day when the string parses.
                if (DateTime.TryParseExact(date.ToString(Core.DateConstants.DateFormats.TimeStringFormatWithSeconds), Core.DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    TimeSpan ts = dt.TimeOfDay;
                    _timePicker.Time = ts;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    var _calPick = _timePicker;
                    TimeSpan selectedTime = _calPick.Time;

                    DateTime selectedDate = DateTime.Today + selectedTime;
                    // The view model always receives the picked time plus three minutes.
                    selectedDate = selectedDate.AddMinutes(3);

                    DateTime now = DateTime.Now;
                    bool exceptionCaught = false;
                    DateTime dtf;
                    // exceptionCaught ends up true exactly when DepartDate text parses in the
                    // day-month-year format.
                    if (DateTime.TryParseExact(DepartDate.Text, Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out dtf))
                    {
                        exceptionCaught = true;
                    }
                    else
                    {
                        exceptionCaught = false;
                    }

                    // On a failed parse dtf is DateTime.MinValue, so this test fails,
                    // exceptionCaught is false, and the last branch passes the time on unchecked.
                    if ((dtf).Date > DateTime.Now.Date)
                    {
                        (BindingContext as CommuteMainViewModel).DeaprtTimeAction(selectedDate);
                    }
                    else if (exceptionCaught)
                    {
                        // Seconds are dropped from both sides: a pick of 10:00 becomes 10:03,
                        // which counts as 10:03 against a now of 10:02:45, read as 10:02, so it is
                        // accepted.
                        if (selectedDate.AddSeconds(-selectedDate.Second) >= now.AddSeconds(-now.Second))
                        {
                            (BindingContext as CommuteMainViewModel).DeaprtTimeAction(selectedDate);
                        }
                        else
                        {
                            Core.CoreAppData.GetInstance.GenericAlert("", Core.Resources.AppResources.SelectFutureTime);
                        }
                    }
                    else
                    {
                        (BindingContext as CommuteMainViewModel).DeaprtTimeAction(selectedDate);
                    }
                });
            }
        }

        void TimePicker_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == "UWP")
            {
                myTimeFromPickerSelected = true;
            }
        }
    }
}
