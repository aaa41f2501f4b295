/*
 * TimePicker with bindable MinimumTime and MaximumTime bounds, which default to the whole day from
 * zero to 23:59:59.
 */
using System;
using Xamarin.Forms;

namespace jalvoVan.Core.Controls
{
    public class ExtendedTimePicker : TimePicker
    {
        /// <summary>
        /// The bounds are only stored; nothing here checks that MinimumTime is at most MaximumTime
        /// or compares either one with Time.
        /// </summary>
        public static readonly BindableProperty MinimumTimeProperty = BindableProperty.Create(nameof(MinimumTime), typeof(TimeSpan), typeof(ExtendedTimePicker), TimeSpan.Zero);
        public static readonly BindableProperty MaximumTimeProperty = BindableProperty.Create(nameof(MaximumTime), typeof(TimeSpan), typeof(ExtendedTimePicker), new TimeSpan(23, 59, 59));

        public TimeSpan MinimumTime
        {
            get { return (TimeSpan)GetValue(MinimumTimeProperty); }
            set { SetValue(MinimumTimeProperty, value); }
        }

        public TimeSpan MaximumTime
        {
            get { return (TimeSpan)GetValue(MaximumTimeProperty); }
            set { SetValue(MaximumTimeProperty, value); }
        }
    }
}
