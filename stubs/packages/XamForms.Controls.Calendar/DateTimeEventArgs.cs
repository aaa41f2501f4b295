// Stand-in for XamForms.Controls.Calendar: DateTimeEventArgs (the app's calendar popup handles it; the element itself comes from Xamarin.Plugin.Calendar).
using System;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }
    }
}
