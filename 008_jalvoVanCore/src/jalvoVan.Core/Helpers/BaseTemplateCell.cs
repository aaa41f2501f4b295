/*
 * Gives list cells a bindable ParentBindingContext slot, kept separate from the cell's own
 * BindingContext.
 */
using System;
using Xamarin.Forms;

namespace jalvoVan.Core.Helpers
{
    public class BaseTemplateCell : ViewCell
    {
        public static BindableProperty ParentBindingContextProperty { get; set; }
            = BindableProperty.Create(
                nameof(ParentBindingContext),
                typeof(object),
                typeof(BaseTemplateCell), defaultValue: null);

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);

            set
            {
                // object.Equals treats two nulls as equal, so a repeated value, null included,
                // stores nothing and raises nothing.
                if (object.Equals(ParentBindingContext, value))
                    return;

                SetValue(ParentBindingContextProperty, value);
                OnPropertyChanged(nameof(ParentBindingContext));
            }
        }
    }

}
