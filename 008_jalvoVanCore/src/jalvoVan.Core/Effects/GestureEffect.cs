/*
 * Lets a view carry a tap command, a long-press command and one shared command parameter, and
 * hands the effect to a platform implementation found under the name passed to the base
 * constructor. The values are stored on the target view through these bindable properties. The
 * static Get and Set pairs only read and write them there.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Xamarin.Forms;

namespace jalvoVan.Core.Effects
{
    [ExcludeFromCodeCoverage]
    public class GestureEffect : RoutingEffect
    {
        /// <summary>
        /// Made with Create rather than CreateAttached, yet any view can still hold it through the
        /// static accessors, because GetValue and SetValue accept any bindable property.
        /// </summary>
        public static readonly BindableProperty LongPressCommandProperty =
            BindableProperty.Create("LongPressCommand", typeof(ICommand), typeof(GestureEffect), null);

        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create("TapCommand", typeof(ICommand), typeof(GestureEffect), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(GestureEffect), null);

        /// <summary>
        /// This string must equal the resolution group and export name of the platform effect, or
        /// no platform code runs for it.
        /// </summary>
        public GestureEffect() : base("jalvoVan.Core.Effects.GestureEffect")
        { }

        public static ICommand GetLongPressCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(LongPressCommandProperty);
        }

        public static void SetLongPressCommand(BindableObject view, ICommand value)
        {
            view.SetValue(LongPressCommandProperty, value);
        }

        public static ICommand GetTapCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(TapCommandProperty);
        }

        public static void SetTapCommand(BindableObject view, ICommand value)
        {
            view.SetValue(TapCommandProperty, value);
        }

        public static object GetCommandParameter(BindableObject view)
        {
            return view.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(BindableObject view, object value)
        {
            view.SetValue(CommandParameterProperty, value);
        }
    }
}
