// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): InputView, Entry, Editor, SearchBar and their controller interfaces.
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public interface IEntryController { void SendCompleted(); }
    public interface IEditorController { void SendCompleted(); }
    public interface ISearchBarController { void OnSearchButtonPressed(); }

    public class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((InputView)b).OnTextChanged((string)o, (string)n));
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(InputView), Keyboard.Default,
            coerceValue: (b, v) => v ?? Keyboard.Default);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InputView), null);
        public static readonly BindableProperty TextColorProperty = TextElement.TextColorProperty;
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(InputView), int.MaxValue);
        public static readonly BindableProperty IsSpellCheckEnabledProperty = BindableProperty.Create(nameof(IsSpellCheckEnabled), typeof(bool), typeof(InputView), true);

        internal InputView() { }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
        public bool IsSpellCheckEnabled { get => (bool)GetValue(IsSpellCheckEnabledProperty); set => SetValue(IsSpellCheckEnabledProperty, value); }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        protected virtual void OnTextChanged(string oldValue, string newValue) => TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
    }

    public class Entry : InputView, IEntryController
    {
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(Entry), false);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = TextAlignmentElement.HorizontalTextAlignmentProperty;
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Entry), TextAlignment.Center);
        public static readonly BindableProperty CursorPositionProperty = BindableProperty.Create(nameof(CursorPosition), typeof(int), typeof(Entry), 0,
            validateValue: (b, v) => (int)v >= 0);
        public static readonly BindableProperty FontFamilyProperty = FontElement.FontFamilyProperty;
        public static readonly BindableProperty FontSizeProperty = FontElement.FontSizeProperty;
        public static readonly BindableProperty FontAttributesProperty = FontElement.FontAttributesProperty;

        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public int CursorPosition { get => (int)GetValue(CursorPositionProperty); set => SetValue(CursorPositionProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }

        public event EventHandler Completed;

        // What the return key does on the native entry.
        public void SendCompleted()
        {
            // Only Completed is raised here. When enabled, the Xamarin.Forms Entry also runs its
            // ReturnCommand with ReturnCommandParameter if that command can execute, and this stub
            // has neither property.
            if (IsEnabled) Completed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Editor : InputView, IEditorController
    {
        public static readonly BindableProperty AutoSizeProperty = BindableProperty.Create(nameof(AutoSize), typeof(EditorAutoSizeOption), typeof(Editor), EditorAutoSizeOption.Disabled);
        public static readonly BindableProperty FontFamilyProperty = FontElement.FontFamilyProperty;
        public static readonly BindableProperty FontSizeProperty = FontElement.FontSizeProperty;
        public static readonly BindableProperty FontAttributesProperty = FontElement.FontAttributesProperty;

        public EditorAutoSizeOption AutoSize { get => (EditorAutoSizeOption)GetValue(AutoSizeProperty); set => SetValue(AutoSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }

        public event EventHandler Completed;

        // What leaving the native editor does.
        public void SendCompleted()
        {
            if (IsEnabled) Completed?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            base.OnTextChanged(oldValue, newValue);
            if (AutoSize == EditorAutoSizeOption.TextChanges) InvalidateMeasure();
        }
    }

    public class SearchBar : InputView, ISearchBarController
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchBar), null,
            propertyChanged: (b, o, n) => ((SearchBar)b).commandState.Update());
        public static readonly BindableProperty SearchCommandParameterProperty = BindableProperty.Create(nameof(SearchCommandParameter), typeof(object), typeof(SearchBar), null,
            propertyChanged: (b, o, n) => ((SearchBar)b).commandState.Update());
        public static readonly BindableProperty FontFamilyProperty = FontElement.FontFamilyProperty;
        public static readonly BindableProperty FontSizeProperty = FontElement.FontSizeProperty;
        public static readonly BindableProperty FontAttributesProperty = FontElement.FontAttributesProperty;
        public static readonly BindableProperty HorizontalTextAlignmentProperty = TextAlignmentElement.HorizontalTextAlignmentProperty;

        readonly CommandState commandState;

        public SearchBar() { commandState = new CommandState(this, IsEnabledProperty, SearchCommandProperty, SearchCommandParameterProperty); }

        public ICommand SearchCommand { get => (ICommand)GetValue(SearchCommandProperty); set => SetValue(SearchCommandProperty, value); }
        public object SearchCommandParameter { get => GetValue(SearchCommandParameterProperty); set => SetValue(SearchCommandParameterProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }

        public event EventHandler SearchButtonPressed;

        // What the native search key does: runs SearchCommand (when it can execute) and raises SearchButtonPressed.
        public void OnSearchButtonPressed()
        {
            if (!IsEnabled) return;
            commandState.Execute();
            // Here SearchButtonPressed is raised whenever the bar is enabled and
            // commandState.Execute returns. The Xamarin.Forms SearchBar returns without raising
            // the event when its SearchCommand cannot execute.
            SearchButtonPressed?.Invoke(this, EventArgs.Empty);
        }
    }
}
