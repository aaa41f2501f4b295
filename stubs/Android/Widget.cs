// Stand-in for Mono.Android (Android.Widget): Toast, shown as a line on the screen.
using Android.App;
using Android.Content;

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        readonly string text;
        Toast(string text) => this.text = text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => AndroidDevice.Print("[toast] " + text);
    }
}
