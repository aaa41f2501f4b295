/*
 * Keeps an ExtendedEntry's text from growing past MaxLength by cutting it back on every text
 * change, subscribing on attach and unsubscribing on detach.
 */
using System.Diagnostics.CodeAnalysis;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Behaviors
{
    [ExcludeFromCodeCoverage]
    public class MaxLengthValidatorBehavior : Behavior<ExtendedEntry>
    {
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create("MaxLength", typeof(int), typeof(MaxLengthValidatorBehavior), 0, BindingMode.OneWay);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        protected override void OnAttachedTo(ExtendedEntry bindable)
        {
            bindable.TextChanged += bindable_TextChanged;
        }

        void bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text at or over the limit is cut to its first MaxLength characters, so with
            // MaxLength 5 the text "abcdef" becomes "abcde"; null text is left alone.
            if (e.NewTextValue != null && e.NewTextValue.Length >= MaxLength)
            {
                ((ExtendedEntry)sender).Text = e.NewTextValue.Substring(0, MaxLength);
            }
        }

        protected override void OnDetachingFrom(ExtendedEntry bindable)
        {
            bindable.TextChanged -= bindable_TextChanged;
        }
    }
}
