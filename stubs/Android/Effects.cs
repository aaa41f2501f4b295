// Stand-in for Xamarin.Forms.Platform.Android: PlatformEffect, the base of the head's effects, over Android.Views' View and ViewGroup (types only).
namespace Android.Views
{
    /// <summary>
    /// This stub's View is empty; Android's View carries the whole view API.
    /// </summary>
    public class View { }

    public class ViewGroup : View { }
}

namespace Xamarin.Forms.Platform.Android
{
    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, global::Android.Views.View> { }
}
