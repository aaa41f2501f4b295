// Stand-in for Xamarin.Plugin.Calendar: the Calendar control, as its bindable settings (the dates and the day-tapped command) for the screen.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.Plugin.Calendar.Controls
{
    /// <summary>
    /// Holds the calendar's bindable settings as plain stored values. Unlike the library control,
    /// which draws a month grid and runs DayTappedCommand when a day is tapped, this stub sets no
    /// content, so it shows nothing and never runs the command.
    /// </summary>
    public class Calendar : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(Calendar), DateTime.Today, BindingMode.TwoWay);
        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(Calendar), DateTime.MinValue);
        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(Calendar), DateTime.MaxValue);
        public static readonly BindableProperty ShowYearPickerProperty = BindableProperty.Create(nameof(ShowYearPicker), typeof(bool), typeof(Calendar), false);
        public static readonly BindableProperty SelectedDateColorProperty = BindableProperty.Create(nameof(SelectedDateColor), typeof(Color), typeof(Calendar), Color.Default);
        public static readonly BindableProperty DayTappedCommandProperty = BindableProperty.Create(nameof(DayTappedCommand), typeof(ICommand), typeof(Calendar), null);

        public DateTime SelectedDate
        {
            get => (DateTime)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public DateTime MinimumDate
        {
            get => (DateTime)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        public DateTime MaximumDate
        {
            get => (DateTime)GetValue(MaximumDateProperty);
            set => SetValue(MaximumDateProperty, value);
        }

        public bool ShowYearPicker
        {
            get => (bool)GetValue(ShowYearPickerProperty);
            set => SetValue(ShowYearPickerProperty, value);
        }

        public Color SelectedDateColor
        {
            get => (Color)GetValue(SelectedDateColorProperty);
            set => SetValue(SelectedDateColorProperty, value);
        }

        public ICommand DayTappedCommand
        {
            get => (ICommand)GetValue(DayTappedCommandProperty);
            set => SetValue(DayTappedCommandProperty, value);
        }
    }
}
