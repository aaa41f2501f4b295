// Stand-in for Rg.Plugins.Popup: the popup animations, kept as their settings (a console screen plays none), MoveAnimationOptions and UintTypeConverter.
using System;
using Rg.Plugins.Popup.Converters.TypeConverters;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    /// <summary>
    /// IPopupAnimation declares no members in this stub, while the library's interface declares
    /// Preparing, Disposing, Appearing and Disappearing, which its popup page calls to play the
    /// animation.
    /// </summary>
    public interface IPopupAnimation { }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Converters.TypeConverters
{
    public class UintTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            try { return Convert.ToUInt32(value); }
            catch (Exception) { throw new InvalidOperationException($"Cannot convert {value} into {typeof(uint)}"); }
        }
    }
}

namespace Rg.Plugins.Popup.Animations.Base
{
    public abstract class BaseAnimation : Contracts.IPopupAnimation
    {
        [TypeConverter(typeof(UintTypeConverter))]
        public uint DurationIn { get; set; } = 200;

        [TypeConverter(typeof(UintTypeConverter))]
        public uint DurationOut { get; set; } = 200;

        public Easing EasingIn { get; set; } = Easing.Linear;
        public Easing EasingOut { get; set; } = Easing.Linear;
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class FadeAnimation : Base.BaseAnimation
    {
        public bool HasBackgroundAnimation { get; set; } = true;
    }

    public class MoveAnimation : FadeAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
    }

    public class ScaleAnimation : FadeAnimation
    {
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
    }
}
