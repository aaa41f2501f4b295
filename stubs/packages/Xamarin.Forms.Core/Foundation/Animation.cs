// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): Easing, IAnimatable, ViewExtensions and AnimationExtensions; nothing is drawn, so an animation sets its end value at once and completes.
using System;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(EasingTypeConverter))]
    public class Easing
    {
        readonly Func<double, double> easingFunc;

        public Easing(Func<double, double> easingFunc) { this.easingFunc = easingFunc ?? throw new ArgumentNullException(nameof(easingFunc)); }

        public double Ease(double v) => easingFunc(v);

        public static implicit operator Easing(Func<double, double> func) => func == null ? null : new Easing(func);

        public static readonly Easing Linear = new Easing(x => x);
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI * 0.5));
        public static readonly Easing SinIn = new Easing(x => 1.0 - Math.Cos(x * Math.PI * 0.5));
        public static readonly Easing SinInOut = new Easing(x => -Math.Cos(Math.PI * x) / 2.0 + 0.5);
        public static readonly Easing CubicIn = new Easing(x => x * x * x);
        public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1.0, 3.0) + 1.0);
        public static readonly Easing CubicInOut = new Easing(x => x < 0.5 ? Math.Pow(x * 2.0, 3.0) / 2.0 : (Math.Pow((x - 1) * 2.0, 3.0) + 2.0) / 2.0);
        public static readonly Easing BounceOut = new Easing(x =>
        {
            if (x < 1 / 2.75) return 7.5625 * x * x;
            if (x < 2 / 2.75) return 7.5625 * (x -= 1.5 / 2.75) * x + .75;
            if (x < 2.5 / 2.75) return 7.5625 * (x -= 2.25 / 2.75) * x + .9375;
            return 7.5625 * (x -= 2.625 / 2.75) * x + .984375;
        });
        public static readonly Easing BounceIn = new Easing(x => 1.0 - BounceOut.Ease(1.0 - x));
        public static readonly Easing SpringIn = new Easing(x => x * x * ((1.70158 + 1) * x - 1.70158));
        public static readonly Easing SpringOut = new Easing(x => (x - 1) * (x - 1) * ((1.70158 + 1) * (x - 1) + 1.70158) + 1);
    }

    public class EasingTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var name = value?.Trim();
            if (name != null && name.StartsWith("Easing.", StringComparison.Ordinal)) name = name.Substring(7);
            var field = name == null ? null : typeof(Easing).GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase);
            if (field?.FieldType == typeof(Easing)) return field.GetValue(null);
            throw Fail(value, typeof(Easing));
        }
    }

    public interface IAnimatable
    {
        void BatchBegin();
        void BatchCommit();
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// Xamarin.Forms completes these tasks with true when the animation is cancelled; nothing
        /// here can be cancelled, so every call returns an already finished task with false.
        /// </summary>
        static Task<bool> Done => Task.FromResult(false);

        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null) { view.Opacity = opacity; return Done; }
        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null) { view.TranslationX = x; view.TranslationY = y; return Done; }
        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null) { view.Scale = scale; return Done; }
        public static Task<bool> RotateTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null) { view.Rotation = rotation; return Done; }
        /// <summary>
        /// Unlike the Xamarin.Forms LayoutTo, which moves the view's bounds and size, this stub
        /// only sets TranslationX and TranslationY to bounds.X and bounds.Y and drops the width and
        /// height.
        /// </summary>
        public static Task<bool> LayoutTo(this VisualElement view, Rectangle bounds, uint length = 250, Easing easing = null) { view.TranslationX = bounds.X; view.TranslationY = bounds.Y; return Done; }
        public static void CancelAnimations(this VisualElement view) { }
    }

    public static class AnimationExtensions
    {
        public static void Animate(this IAnimatable self, string name, Action<double> callback, double start, double end, uint rate = 16, uint length = 250, Easing easing = null, Action<double, bool> finished = null, Func<bool> repeat = null)
        {
            // In Xamarin.Forms the callback gets eased values at each tick and repeat is asked
            // after each run; this stub ignores rate, easing and repeat, so a repeating animation
            // runs once and finished always gets end and false.
            callback(end);
            finished?.Invoke(end, false);
        }
    }
}
