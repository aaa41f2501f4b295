/*
 * Adds to the extended view cell a bindable ParentBindingContext property, so a cell can carry an
 * outer binding context besides that of its own item.
 */
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Helpers
{
    public class BaseTemplate : ExtendedViewCellCore
    {
        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        /// <summary>
        /// Defaults to null with one-way binding; DeskTemplateSelector sets it on its templates
        /// from the container's BindingContext.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty { get; set; } =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(BaseTemplate), null, BindingMode.OneWay);
    }
}
