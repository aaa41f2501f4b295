/*
 * Declares a string-typed bindable property on the register car page, keyed to Pin, with a null
 * default.
 */
using jalvoVan.Core.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.MyCar
{
    /// <summary>
    /// Represents the register car page.
    /// </summary>
    public partial class RegisterCarPage
    {
        /// <summary>
        /// OneWayToSource pushes values from this page out to its binding source, never back into
        /// the page.
        /// </summary>
        private static readonly BindableProperty PinProperty = BindableProperty.Create(nameof(Pin), typeof(string), typeof(RegisterCarPage), null, BindingMode.OneWayToSource);
    }
}
