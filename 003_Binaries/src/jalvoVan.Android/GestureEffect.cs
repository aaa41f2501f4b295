// The Android head's platform effect behind Core's GestureEffect, in its plainest form: a tap on the view runs the view's TapCommand with its CommandParameter.
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using CoreGestureEffect = jalvoVan.Core.Effects.GestureEffect;

[assembly: ResolutionGroupName("jalvoVan.Core.Effects")]
[assembly: ExportEffect(typeof(jalvoVan.Droid.GestureEffect), nameof(jalvoVan.Droid.GestureEffect))]

namespace jalvoVan.Droid
{
    public class GestureEffect : PlatformEffect
    {
        TapGestureRecognizer tap;

        protected override void OnAttached()
        {
            tap = new TapGestureRecognizer { Command = new Command(() => CoreGestureEffect.GetTapCommand(Element)?.Execute(CoreGestureEffect.GetCommandParameter(Element))) };
            ((View)Element).GestureRecognizers.Add(tap);
        }

        protected override void OnDetached() => ((View)Element).GestureRecognizers.Remove(tap);
    }
}
