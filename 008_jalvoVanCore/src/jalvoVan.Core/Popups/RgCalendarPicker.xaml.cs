/*
 * Shows a calendar popup limited to a minimum and maximum day and hands the chosen day back to an
 * awaiting caller. Show creates a TaskCompletionSource that the OK button, the cancel button and
 * OnDisappearing race to complete. TrySetResult lets only the first of them set the result. Before
 * Show runs, the null-conditional calls leave nothing to complete.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamForms.Controls;

namespace jalvoVan.Core.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RgCalendarPicker : PopupPage
    {
        TaskCompletionSource<RgCalendarModel> _taskComplete;
        private DateTime rgSelectedDate;
        private ICommand calendarDateSelectedCommnd;

        public ICommand DateSelectedCommnd
        {
            get { return calendarDateSelectedCommnd; }
            set
            {
                if (object.Equals(calendarDateSelectedCommnd, value))
                {
                    return;
                }
                calendarDateSelectedCommnd = value;
                OnPropertyChanged(nameof(DateSelectedCommnd));
            }
        }

        public RgCalendarPicker(DateTime minDate, DateTime maxDate, DateTime selectedDate)
        {
            InitializeComponent();

            // Rebuilding from year, month and day drops the time of day, so a bound at 17:30
            // becomes midnight of that day.
            rgCalendar.MaximumDate = new DateTime(maxDate.Year, maxDate.Month, maxDate.Day);
            rgCalendar.MinimumDate = new DateTime(minDate.Year, minDate.Month, minDate.Day);

            // The comparison uses the full minDate including its time, and an earlier selection is
            // moved up to the minimum's day.
            if (selectedDate < minDate)
            {
                rgCalendar.SelectedDate = new DateTime(minDate.Year, minDate.Month, minDate.Day);
            }
            else
            {
                rgCalendar.SelectedDate = new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day);
            }

            // The year picker appears only when the range crosses a calendar-year boundary.
            rgCalendar.ShowYearPicker = maxDate.Year > minDate.Year;
            DateSelectedCommnd = new Command(DateSelectedAction);
            // XAML bindings such as DateSelectedCommnd resolve against the page itself.
            this.BindingContext = this;
        }

        private void rgCalendar_DateClicked(object sender, DateTimeEventArgs e)
        {
            rgSelectedDate = e.DateTime;
        }

        private void DateSelectedAction()
        {
            rgSelectedDate = rgCalendar.SelectedDate;
        }

        private async void cancelBtn_Clicked(object sender, EventArgs e)
        {
            _taskComplete?.TrySetResult(new RgCalendarModel { IsOK = false });
            await CoreAppData.GetInstance.RemovePopupPageMethod(true);
        }

        private async void okBtn_Clicked(object sender, EventArgs e)
        {
            // The result comes from the calendar's SelectedDate, truncated to midnight.
            _taskComplete?.TrySetResult(new RgCalendarModel { 
                SelectedDate = new DateTime(
                    rgCalendar.SelectedDate.Year,
                    rgCalendar.SelectedDate.Month,
                    rgCalendar.SelectedDate.Day
                    ),
                IsOK = true });
            await CoreAppData.GetInstance.RemovePopupPageMethod(true);
        }

        // A tap on the background or the hardware back closes the popup too: the caller then gets no date.
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // When OK or cancel already set the result and then removed the popup, this call
            // leaves their result unchanged.
            _taskComplete?.TrySetResult(new RgCalendarModel { IsOK = false });
        }

        public async Task<RgCalendarModel> Show()
        {
            // A new source is made on each call, so each Show gets its own result.
            _taskComplete = new TaskCompletionSource<RgCalendarModel>();

            return await _taskComplete.Task;
        }
    }

    /// <summary>
    /// When IsOK is false, SelectedDate stays at default(DateTime).
    /// </summary>
    public class RgCalendarModel
    {
        public DateTime SelectedDate { get; set; }
        public bool IsOK { get; set; }
    }
}
