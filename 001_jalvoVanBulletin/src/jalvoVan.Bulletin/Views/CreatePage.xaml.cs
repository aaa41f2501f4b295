/*
 * Code-behind for the bulletin post-creation page. It keeps the scroll position steady while date
 * and time pickers are used, shows live character counts for the title and description, and sends
 * the hardware back button to the view model. On UWP it also checks what the user picks in four
 * time pickers (post from/to and category from/to). Each picker has a focus flag that must be set
 * before its Time changes are handled. Accepted times are written into the CreatePageViewModel in
 * the BindingContext, and the view model's picker-open flag is cleared.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using jalvoVan.Core;
using jalvoVan.Bulletin.ViewModels;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
namespace jalvoVan.Bulletin.Views
{
    /// <summary>
    /// BulletinCreatePost Page 
    /// </summary>
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BulletinCreatePostPage : CustomContentPage
    {
        /// <summary>
        /// Last non-zero scroll offset seen while no picker tap was pending;
        /// CreateScrollView_Scrolled scrolls back to it after a picker tap.
        /// </summary>
        double scrollX = 0;
        double scrollY = 0;
        /// <summary>
        /// Set only on UWP by ToTimePicker_Focused and never cleared here, so
        /// ToTimePicker_PropertyChanged ignores Time changes made before the picker first gets
        /// focus, such as the value set at load.
        /// </summary>
        private bool myToTimePickerSelected;
        private bool myFromTimePickerSelected;
        /// <summary>
        /// Set by CategoryToTimePicker_Focused and read by CategoryToTimePicker_PropertyChanged,
        /// despite the "From" in its name.
        /// </summary>
        private bool myFromCategoryTimePickerSelected;
        /// <summary>
        /// Set by CategoryFromTimePicker_Focused and read by
        /// CategoryFromTimePicker_PropertyChanged, despite the "To" in its name.
        /// </summary>
        private bool myToCategoryTimePickerSelected;
        /// <summary>
        /// Initializes a new instance of the <see cref="BulletinCreatePostPage"/> class.
        /// </summary>
        public BulletinCreatePostPage()
        {
            InitializeComponent();
            // Each floor entry in the list is built through FloorButtonTemplate's LoadDataTemplate
            // factory.
            floorsList.ItemTemplate = new DataTemplate(new FloorButtonTemplate().LoadDataTemplate);
            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, true);
            }
            //Dates can be selected up to 6 months ahead
            var sixMonth = DateTime.Now.AddMonths(6);
            // Both From pickers stop at the current date and time plus six months, counted when
            // the page is built, not when the picker is opened.
            FromDatePicker.MaximumDate = CategoryFromDatePicker.MaximumDate = sixMonth;
            ToDatePicker.MaximumDate = CategoryToDatePicker.MaximumDate = sixMonth.AddDays(1); //Adding one day so that it will include that day as well.
            if (Device.RuntimePlatform == Device.Android)
            {
                // With Resize, the window shrinks when the soft keyboard opens, so fields inside
                // the scroll view can be scrolled into view. This setting applies to the whole
                // application, so it stays in effect after this page closes.
                Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            }

            // The handler is attached here and detached in OnDisappearing; it records scroll
            // offsets and restores them after a picker tap.
            createScrollView.Scrolled += CreateScrollView_Scrolled;

        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Detaching stops offset tracking and restoring for this page instance once it is
            // hidden.
            createScrollView.Scrolled -= CreateScrollView_Scrolled;
        }
        void CreateScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // A tap on a time stack or a picker update sets IsPickerTapped, and the next scroll
            // event is treated as a jump caused by the picker.
            if (BulletinAppData.GetInstance.IsPickerTapped)
            {
                // Jumps back to the saved offset without animation and consumes the flag. For
                // example, with the page at Y = 420, tapping the From time stack and then getting
                // a scroll to Y = 0 sends the view back to Y = 420.
                createScrollView.ScrollToAsync(scrollX, scrollY, false);
                BulletinAppData.GetInstance.IsPickerTapped = false;
            }
            else
            {
                // A (0, 0) event does not overwrite the saved offset, so a reset to the top cannot
                // erase the position that is restored later.
                if (e.ScrollX != 0 || e.ScrollY != 0)
                {
                    scrollX = e.ScrollX;
                    scrollY = e.ScrollY;
                }
            }
        }

        /// <summary>
        /// Shows the title length
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">TextChangedEventArgs</param>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            ExtendedEntry name = sender as ExtendedEntry;
            // The handler may be shared by several entries, but only the title entry updates the
            // counter, and a null Text is skipped.
            if (name == TitleEntry && name.Text != null)
            {
                string titleText = name.Text;
                // The counter shows the current length against the 50-character limit; typing
                // "Hello" shows "5 / 50".
                TitleLength.Text = string.Format("{0} / 50", titleText.Length);
            }
        }
        /// <summary>
        /// Handle_s the text changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (editor.Text != null)
            {
                // The editor text equal to the prompt string is treated as a placeholder: it
                // counts as zero and is shown in light grey. A user who types exactly that string
                // gets the same display.
                if (editor.Text == "Description (Optional)")
                {
                    DescriptionLength.Text = "0 / 500";
                    editor.TextColor = Color.FromHex("BBBBBB");
                }
                else
                {
                    // Real text is counted in full and turned dark; "Hi" gives "2 / 500".
                    DescriptionLength.Text = string.Format("{0} / 500", editor.Text.Length);
                    editor.TextColor = Color.FromHex("252525");
                }
            }
        }
        private void FromTimeStack_Tapped(object sender, EventArgs e)
        {
            // Setting the flag makes the next Scrolled event restore the saved offset instead of
            // recording a new one.
            BulletinAppData.GetInstance.IsPickerTapped = true;
        }

        private void ToTimeStack_Tapped(object sender, EventArgs e)
        {
            BulletinAppData.GetInstance.IsPickerTapped = true;
        }
      /// <summary>
      /// Overriding of the back button pop up
      /// </summary>
      /// <returns>The back button pressed.</returns>
      protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as CreatePageViewModel;
            // The view model handles leaving the page, and this method assumes BindingContext is a
            // CreatePageViewModel.
            viewModel.GoBack();
            // Returning true tells the platform the back press was handled, so the page is not
            // popped by default navigation.
            return true;
        }

        private void ToTimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only do this for UWP
            if (Device.RuntimePlatform == Device.UWP)
            {
                // Only Time changes are handled, and only after the picker has been focused once.
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName && myToTimePickerSelected) // System are setting the TimePicker when the page loads, no need to handle that
                {
                    var toTimeManualPicker = sender as TimePicker;
                    // Do event handling here
                    var timepickerTimeSpan = toTimeManualPicker.Time;
                    // The picked time is set on today's date so it can be compared with the parsed
                    // From label, which also falls on today when it holds only a time.
                    var dateForTimePicker = DateTime.Today + timepickerTimeSpan;
                    var formatString = DateConstants.DateFormats.TimeStringFormatWithSeconds;
                    DateTime postTodateTime;
                    // The time is formatted and parsed back with the invariant culture, and on
                    // success the picker is set to the time of day that survived the round trip.
                    // This keeps the picker in step with the label format.
                    if (DateTime.TryParseExact(dateForTimePicker.ToString(formatString), formatString, CultureInfo.InvariantCulture, DateTimeStyles.None, out postTodateTime))
                    {
                        TimeSpan parsedTimeSpan = postTodateTime.TimeOfDay;
                        toTimeManualPicker.Time = parsedTimeSpan;
                    }
                    // This flag makes the scroll jump caused by the picker be undone.
                    BulletinAppData.GetInstance.IsPickerTapped = true;
                    // The To time is only checked against the From time when both date labels
                    // match, meaning the post starts and ends on the same day.
                    if ((BindingContext as CreatePageViewModel).FromDatePickerLabel == (BindingContext as CreatePageViewModel).ToDatePickerLabel)
                    {
                        DateTime tempTime;
                        // If the From label cannot be parsed, nothing is updated and no alert is
                        // shown.
                        var isParsed = DateTime.TryParse((BindingContext as CreatePageViewModel).FromTimePickerLabel, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempTime);
                        if (isParsed)
                        {
                            // The To time must be strictly later. With From 09:00, picking 08:30
                            // or 09:00 triggers the alert, while picking 10:00 is accepted and
                            // stores _postToTime as "10:00:00".
                            if (tempTime < dateForTimePicker)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    (BindingContext as CreatePageViewModel).ToTimePickerLabel = dateForTimePicker.ToString(formatString);
                                    (BindingContext as CreatePageViewModel)._postToTime = timepickerTimeSpan.ToString();
                                    (BindingContext as CreatePageViewModel).ToTimePickerLabelColor = "#252525";
                                    (BindingContext as CreatePageViewModel).IsToTimePicker = false;
                                });
                            }
                            else
                            {
                                // The rejected time is not written to the view model, but the
                                // picker keeps showing it.
                                CoreAppData.GetInstance.GenericAlert("", AppResources.SelectedTimeAlertText);
                            }
                        }
                    }
                    else
                    {
                        // On different days any To time is accepted without comparison.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            (BindingContext as CreatePageViewModel).ToTimePickerLabel = dateForTimePicker.ToString(formatString);
                            (BindingContext as CreatePageViewModel)._postToTime = timepickerTimeSpan.ToString();
                            (BindingContext as CreatePageViewModel).ToTimePickerLabelColor = "#252525";

                            (BindingContext as CreatePageViewModel).IsToTimePicker = false;
                        });
                    }
                }
            }
        }

        private void ToTimePicker_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                // From this point on, every later Time change of this picker is handled, because
                // the flag is never reset.
                myToTimePickerSelected = true;
            }
        }

        private void FromTimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only do this for UWP
            if (Device.RuntimePlatform == Device.UWP)
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName && myFromTimePickerSelected) // System are setting the TimePicker when the page loads, no need to handle that
                {
                    var fromTimeManualPicker = sender as TimePicker;
                    // Do event handling here
                    var timepickerTimeSpan = fromTimeManualPicker.Time;
                    var dateForTimePicker = DateTime.Today + timepickerTimeSpan;
                    var formatString = DateConstants.DateFormats.TimeStringFormatWithSeconds;
                    DateTime postTodateTime;
                    if (DateTime.TryParseExact(dateForTimePicker.ToString(formatString), formatString, CultureInfo.InvariantCulture, DateTimeStyles.None, out postTodateTime))
                    {
                        TimeSpan parsedTimeSpan = postTodateTime.TimeOfDay;
                        fromTimeManualPicker.Time = parsedTimeSpan;
                    }
                    // The ordering check and the view-model update are done by FromTimeCheck on
                    // the main thread.
                    FromTimeCheck(dateForTimePicker, timepickerTimeSpan);
                }
            }
        }
        private void FromTimeCheck(DateTime time, TimeSpan span)
        {
            // Whether the time is accepted or rejected, the label colour is set and
            // IsFromTimePicker is cleared at the end of this block.
            Device.BeginInvokeOnMainThread(() =>
            {
                BulletinAppData.GetInstance.IsPickerTapped = true;
                var formatString = DateConstants.DateFormats.TimeStringFormatWithSeconds;
                DateTime postTodateTime;
                if (DateTime.TryParseExact(time.ToString(formatString), formatString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out postTodateTime))
                {
                    // On the same day, the From time is compared with the current To label; on
                    // different days it is accepted as is.
                    if ((BindingContext as CreatePageViewModel).FromDatePickerLabel == (BindingContext as CreatePageViewModel).ToDatePickerLabel)
                    {
                        // An alert is shown only when the To label parses and the From time is
                        // strictly later. Equal times, or a To label that cannot be parsed, are
                        // accepted, and the stored label has its leading zeros trimmed. This is
                        // unlike the To handler, which rejects equal times.
                        if (DateTime.TryParse((BindingContext as CreatePageViewModel).ToTimePickerLabel, CultureInfo.InvariantCulture, DateTimeStyles.None, out postTodateTime) && time > postTodateTime)
                        {
                            CoreAppData.GetInstance.GenericAlert("", AppResources.SelectedFromTimeAlert);
                        }
                        else
                        {
                            (BindingContext as CreatePageViewModel).FromTimePickerLabel = time.ToString(formatString);
                            (BindingContext as CreatePageViewModel).FromTimePickerLabel = (BindingContext as CreatePageViewModel).FromTimePickerLabel.TrimStart(new Char[] { '0' });
                            (BindingContext as CreatePageViewModel)._postFromTime = span.ToString();
                        }
                    }
                    else
                    {
                        (BindingContext as CreatePageViewModel).FromTimePickerLabel = time.ToString(formatString);
                        (BindingContext as CreatePageViewModel).FromTimePickerLabel = (BindingContext as CreatePageViewModel).FromTimePickerLabel.TrimStart(new Char[] { '0' });
                        (BindingContext as CreatePageViewModel)._postFromTime = span.ToString();
                    }
                }
                (BindingContext as CreatePageViewModel).FromTimePickerLabelColor = "#252525";
                (BindingContext as CreatePageViewModel).IsFromTimePicker = false;
            });
        }
        private void FromTimePicker_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                // On UWP, this enables FromTimePicker_PropertyChanged for every later Time change.
                myFromTimePickerSelected = true;
            }
        }
        private void CategoryToTimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only do this for UWP
            if (Device.RuntimePlatform == Device.UWP)
            {
                // This mirrors ToTimePicker_PropertyChanged for the category pickers, writes
                // _eventToTime, and does not set IsPickerTapped.
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName && myFromCategoryTimePickerSelected) // System are setting the TimePicker when the page loads, no need to handle that
                {
                    var toTimeManualPicker = sender as TimePicker;
                    // Do event handling here
                    var timepickerTimeSpan = toTimeManualPicker.Time;
                    var dateForTimePicker = DateTime.Today + timepickerTimeSpan;
                    var formatString = DateConstants.DateFormats.TimeStringFormatWithSeconds;
                    DateTime postTodateTime;
                    if (DateTime.TryParseExact(dateForTimePicker.ToString(formatString), formatString, CultureInfo.InvariantCulture, DateTimeStyles.None, out postTodateTime))
                    {
                        TimeSpan parsedTimeSpan = postTodateTime.TimeOfDay;
                        toTimeManualPicker.Time = parsedTimeSpan;
                    }
                    // The To time is only compared with the category From label when both category
                    // date labels match.
                    if ((BindingContext as CreatePageViewModel).CategoryFromDatePickerLabel == (BindingContext as CreatePageViewModel).CategoryToDatePickerLabel)
                    {
                        DateTime tempTime;
                        var isParsed = DateTime.TryParse((BindingContext as CreatePageViewModel).CategoryFromTimePickerLabel, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempTime);
                        if (isParsed)
                        {
                            // Again the To time must be strictly later than the From time, and
                            // when the From label does not parse nothing happens.
                            if (tempTime < dateForTimePicker)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    (BindingContext as CreatePageViewModel).CategoryToTimePickerLabel = dateForTimePicker.ToString(formatString);
                                    (BindingContext as CreatePageViewModel)._eventToTime = timepickerTimeSpan.ToString();
                                    (BindingContext as CreatePageViewModel).CategoryToTimePickerLabelColor = "#252525";
                                    (BindingContext as CreatePageViewModel).IsCategoryToTimePicker = false;
                                });
                            }
                            else
                            {
                                CoreAppData.GetInstance.GenericAlert("", AppResources.SelectedTimeAlertText);
                            }
                        }
                    }

                    else
                    {
                        // When the category dates differ, the To time is stored without
                        // comparison.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            (BindingContext as CreatePageViewModel).CategoryToTimePickerLabel = dateForTimePicker.ToString(formatString);
                            (BindingContext as CreatePageViewModel)._eventToTime = timepickerTimeSpan.ToString();
                            (BindingContext as CreatePageViewModel).CategoryToTimePickerLabelColor = "#252525";

                            (BindingContext as CreatePageViewModel).IsCategoryToTimePicker = false;
                        });
                    }
                }
            }
        }
        private void CategoryToTimePicker_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                // This sets the flag that gates CategoryToTimePicker_PropertyChanged, not the From
                // one.
                myFromCategoryTimePickerSelected = true;
            }
        }
        private void CategoryFromTimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only do this for UWP
            if (Device.RuntimePlatform == Device.UWP)
            {
                // This handler is gated by myToCategoryTimePickerSelected, which is set only in
                // CategoryFromTimePicker_Focused.
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName && myToCategoryTimePickerSelected) // System are setting the TimePicker when the page loads, no need to handle that
                {
                    var fromTimeManualPicker = sender as TimePicker;
                    // Do event handling here
                    var timepickerTimeSpan = fromTimeManualPicker.Time;
                    var dateForTimePicker = DateTime.Today + timepickerTimeSpan;
                    var formatString = DateConstants.DateFormats.TimeStringFormatWithSeconds;
                    DateTime postTodateTime;
                    if (DateTime.TryParseExact(dateForTimePicker.ToString(formatString), formatString, CultureInfo.InvariantCulture, DateTimeStyles.None, out postTodateTime))
                    {
                        TimeSpan parsedTimeSpan = postTodateTime.TimeOfDay;
                        fromTimeManualPicker.Time = parsedTimeSpan;
                    }
                    // Inside this block, the label colour is set and IsCategoryFromTimePicker is
                    // cleared whether or not the time is accepted.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DateTime parsedFromTime;
                        if (DateTime.TryParseExact(dateForTimePicker.ToString(formatString), formatString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out parsedFromTime))
                        {
                            if ((BindingContext as CreatePageViewModel).CategoryFromDatePickerLabel == (BindingContext as CreatePageViewModel).CategoryToDatePickerLabel)
                            {
                                // If the category To label cannot be parsed, DateTime.MaxValue is
                                // passed instead, so a missing To time never blocks the From time.
                                // The out variable is reused here to hold the parsed To time.
                                CheckCategoryFromTime(dateForTimePicker, DateTime.TryParse((BindingContext as CreatePageViewModel).CategoryToTimePickerLabel, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedFromTime) ? parsedFromTime : DateTime.MaxValue, timepickerTimeSpan);
                            }
                            else
                            {
                                (BindingContext as CreatePageViewModel).CategoryFromTimePickerLabel = dateForTimePicker.ToString(formatString);
                                (BindingContext as CreatePageViewModel).CategoryFromTimePickerLabel = (BindingContext as CreatePageViewModel).CategoryFromTimePickerLabel.TrimStart(new Char[] { '0' });
                                (BindingContext as CreatePageViewModel)._eventFromTime = timepickerTimeSpan.ToString();
                            }
                        }
                        (BindingContext as CreatePageViewModel).CategoryFromTimePickerLabelColor = "#252525";
                        (BindingContext as CreatePageViewModel).IsCategoryFromTimePicker = false;
                    });
                }
            }
        }
        private void CheckCategoryFromTime(DateTime time, DateTime date, TimeSpan span)
        {
            // The From time is rejected only when it is strictly later than the To time; equal
            // times are accepted.
            if (time > date)
            {
                // Unlike FromTimeCheck, which shows an alert, a rejection here shows a toast and
                // leaves the category From label and _eventFromTime unchanged.
                CoreAppData.GetInstance.InvokeToast(AppResources.SelectedFromTimeAlert);
            }
            else
            {
                (BindingContext as CreatePageViewModel).CategoryFromTimePickerLabel = time.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                (BindingContext as CreatePageViewModel).CategoryFromTimePickerLabel = (BindingContext as CreatePageViewModel).CategoryFromTimePickerLabel.TrimStart(new Char[] { '0' });
                (BindingContext as CreatePageViewModel)._eventFromTime = span.ToString();
            }
        }
        private void CategoryFromTimePicker_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.UWP)
            {
                // This sets the flag that gates CategoryFromTimePicker_PropertyChanged; it is
                // never cleared.
                myToCategoryTimePickerSelected = true;
            }
        }
    }

      }
