/*
 * Handles lifecycle and time-picker events for a meal preferences page whose BindingContext is a
 * MealPreferencesViewModel. The lifecycle overrides set the view model's _isNavigated flag: false
 * on appearing, true on disappearing or on back press. On UWP only, a time picker must first get
 * focus before its Time changes are acted on. A new time is then checked against a fixed window
 * and written into the view model's labels, and a reminder action starts in the background if it
 * differs from the stored proxy label; times outside the window show a toast.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.FoodAndEntertainment.ViewModels;
using Device = Xamarin.Forms.Device;

namespace jalvoVan.FoodAndEntertainment.Views
{
    public partial class FoodPreferencesPage : ContentPage
    {
        /// <summary>
        /// Set on first focus of the lunch time picker under UWP and not reset here, so every later
        /// Time change of that picker is handled.
        /// </summary>
        private bool myTimeFromPickerSelected;
        private bool myNotificationTimePickerSelected;

        /// <summary>
        /// Clears the navigated flag each time the page shows; on UWP the list is also sized to the
        /// page height.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as MealPreferencesViewModel)._isNavigated = false;
            if (Device.RuntimePlatform == Device.UWP)
            {
                theListView.HeightRequest = Height;
            }
        }
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Base handling runs before this check, and a missing BindingContext just skips
                // the flag update; exceptions are reported to analytics rather than rethrown.
                if(BindingContext == null)
                    return;
                (BindingContext as MealPreferencesViewModel)._isNavigated = true;

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the platform's own back navigation
        /// does not run and GoBack drives navigation instead, even when an exception was logged.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                var context =  (BindingContext as MealPreferencesViewModel);
                context._isNavigated = true;
                context.GoBack();

               
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

            return true;
        }

        private void TimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            if (Device.RuntimePlatform == Device.UWP && e.PropertyName == TimePicker.TimeProperty.PropertyName)
            {

               if (myTimeFromPickerSelected)
               {
                var timeSpan = (sender as TimePicker).Time;
                // Adding the picker's TimeSpan to today gives a DateTime that can be formatted;
                // only its TimeOfDay is compared.
                var selectedDate = DateTime.Today + timeSpan;
                DateTime greaterThan;
                DateTime lessThan;

                // Accepts 11:30 to 14:00 inclusive: 13:15 is taken, 14:01 gives the toast. If
                // either parse fails, nothing happens and no toast is shown.
                if (DateTime.TryParseExact("11:30:00", DateConstants.DateFormats.hhmmssString, CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out greaterThan)
                    && DateTime.TryParseExact("14:00:00", DateConstants.DateFormats.hhmmssString, CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out lessThan))
                {
                    // ActualTimeLabel keeps the full formatted string, while TimeLabel loses any
                    // leading zero for display.
                    if (selectedDate.TimeOfDay >= greaterThan.TimeOfDay && selectedDate.TimeOfDay <= lessThan.TimeOfDay)
                {
                    (BindingContext as MealPreferencesViewModel).ActualTimeLabel = (BindingContext as MealPreferencesViewModel).TimeLabel = selectedDate.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    (BindingContext as MealPreferencesViewModel).TimeLabel = (BindingContext as MealPreferencesViewModel).TimeLabel.TrimStart('0');
                        // The reminder is created only when the stored proxy label differs from
                        // the new actual label.
                        if ((BindingContext as MealPreferencesViewModel)._ProxyTimeLabel != (BindingContext as MealPreferencesViewModel).ActualTimeLabel)
                        {
                            // The action runs on a thread-pool task and the handler returns
                            // without waiting for it.
                            Task.Run(async () => await (BindingContext as MealPreferencesViewModel).CreateReminderAction());
                    }
                }
                else {
                  CoreAppData.GetInstance.InvokeToast(AppResources.LunchReminderTimeFrame);
                }
                }
            }
          }
        }

        private void TimePicker_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            { 
                 myTimeFromPickerSelected = true;
            }
        }

        private void NotificationTimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP && e.PropertyName == TimePicker.TimeProperty.PropertyName)
            {
               if (myNotificationTimePickerSelected)
               {
                var timeSpan = (sender as TimePicker).Time;
                var selectedDate = DateTime.Today + timeSpan;
                (BindingContext as MealPreferencesViewModel).EnablePreferenceTimePicker = false;
                DateTime greaterThan;
                DateTime lessThan;

                // Same check as the lunch picker but with an 08:00 to 14:00 window: 07:59 is
                // rejected with a toast.
                if (DateTime.TryParseExact("08:00:00", DateConstants.DateFormats.hhmmssString, CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out greaterThan)
                    && DateTime.TryParseExact("14:00:00", DateConstants.DateFormats.hhmmssString, CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out lessThan))
                {
                    if (selectedDate.TimeOfDay >= greaterThan.TimeOfDay && selectedDate.TimeOfDay <= lessThan.TimeOfDay)
                    {
                        (BindingContext as MealPreferencesViewModel).ActualPreferenceTimeLabel = (BindingContext as MealPreferencesViewModel).PreferenceTimeLabel = selectedDate.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        (BindingContext as MealPreferencesViewModel).PreferenceTimeLabel = (BindingContext as MealPreferencesViewModel).PreferenceTimeLabel.TrimStart('0');
                            // Compares against the preference proxy label so an unchanged time
                            // starts no new reminder.
                            if ((BindingContext as MealPreferencesViewModel)._preferenceProxyTimeLabel != (BindingContext as MealPreferencesViewModel).ActualPreferenceTimeLabel)
                            {
                                Task.Run(() => (BindingContext as MealPreferencesViewModel).CreatePreferenceReminderAction());
                        }
                    }
                    else
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.RestaurantPreferenceReminderTimeFrame);
                    }
                }
                
               }
            }
        }

        private void NotificationTimePicker_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                // Arms the preference picker's change handler on UWP; the flag stays set after the
                // first focus.
                myNotificationTimePickerSelected = true;
            }

        }
    }
}
