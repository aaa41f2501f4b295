/*
 * Attached to an Entry, it checks the entry's text when the entry loses focus: null or empty text
 * sets IsValid false, any other text sets it true, and the result is ANDed into IsValidForm. The
 * entry is stored on attach because the Unfocused handler reads it, and the handler is removed on
 * detach.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Behaviors
{
    [ExcludeFromCodeCoverage]
    public class TextValidator : Behavior<Entry>
    {
        private Entry entry;

        /// <summary>
        /// Only this class holds the key, so IsValid is read-only outside it; it starts true, so an
        /// untouched entry counts as valid.
        /// </summary>
        private static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(TextValidator), true);
        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public static readonly BindableProperty IsValidFormProperty = BindableProperty.Create("IsValidForm", typeof(bool), typeof(TextValidator), true, BindingMode.TwoWay);

        public bool IsValidForm
        {
            get
            {
                return (bool)GetValue(IsValidFormProperty);
            }

            // Unlike IsValid, this setter is public, so callers can set the flag back to true once
            // it has latched false.
            set
            {
                SetValue(IsValidFormProperty, value);
            }
        }

        public bool IsValid
        {
            get
            {
                return (bool)GetValue(IsValidProperty);
            }

            private set
            {
                SetValue(IsValidPropertyKey, value);
            }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            entry = bindable;
            bindable.Unfocused += Bindable_Unfocused;
            base.OnAttachedTo(bindable);
        }

        private void Bindable_Unfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(entry.Text))
            {
                IsValid = false;
            }
            else
            {
                IsValid = true;
            }

            IsValidForm = IsValidForm && IsValid;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.Unfocused -= Bindable_Unfocused;
            base.OnDetachingFrom(bindable);
        }
    }
}
