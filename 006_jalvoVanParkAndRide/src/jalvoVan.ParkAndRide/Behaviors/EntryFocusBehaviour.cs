/*
 * The IsFocused property-changed callback calls ApplyFocus, and the entry's Focused and Unfocused
 * events write IsFocused back. Because ApplyFocus returns when the entry is already in the
 * requested state, the two directions do not set each other off in a loop. The entry is held only
 * between attach and detach.
 */
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Behaviors
{
    /// <summary>
    /// Keeps an entry's focus and a bindable IsFocused in step: setting IsFocused focuses or unfocuses the entry,
    /// and the entry gaining or losing focus sets IsFocused.
    /// </summary>
    public class EntryFocusBehaviour : Behavior<Entry>
    {
        /// <summary>
        /// The default mode is TwoWay, so a view-model binding receives focus changes without
        /// setting Mode.
        /// </summary>
        public static readonly BindableProperty IsFocusedProperty = BindableProperty.Create(nameof(IsFocused), typeof(bool), typeof(EntryFocusBehaviour), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((EntryFocusBehaviour)bindable).ApplyFocus((bool)newValue));

        private Entry entry;

        public bool IsFocused
        {
            get => (bool)GetValue(IsFocusedProperty);
            set => SetValue(IsFocusedProperty, value);
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            entry = bindable;
            entry.Focused += OnFocusChanged;
            entry.Unfocused += OnFocusChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.Focused -= OnFocusChanged;
            bindable.Unfocused -= OnFocusChanged;
            entry = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnFocusChanged(object sender, FocusEventArgs e)
        {
            IsFocused = e.IsFocused;
        }

        private void ApplyFocus(bool focused)
        {
            // While detached the entry is null: a value set then stays in IsFocused but is not
            // applied, even after a later attach.
            if (entry == null || entry.IsFocused == focused)
            {
                return;
            }
            if (focused)
            {
                entry.Focus();
            }
            else
            {
                entry.Unfocus();
            }
        }
    }
}
