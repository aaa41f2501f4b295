// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): Button, ImageButton, IButtonController, and the Command/CanExecute tracking they share.
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public interface IButtonController
    {
        void SendClicked();
        void SendPressed();
        void SendReleased();
    }

    // Keeps an element's IsEnabled in step with its Command's CanExecute, as XF does for buttons and menu items.
    sealed class CommandState
    {
        readonly BindableObject owner;
        readonly BindableProperty isEnabledProperty, commandProperty, parameterProperty;
        ICommand subscribed;
        bool disabledByCommand;

        public CommandState(BindableObject owner, BindableProperty isEnabledProperty, BindableProperty commandProperty, BindableProperty parameterProperty)
        {
            this.owner = owner;
            this.isEnabledProperty = isEnabledProperty;
            this.commandProperty = commandProperty;
            this.parameterProperty = parameterProperty;
        }

        ICommand Command => (ICommand)owner.GetValue(commandProperty);
        object Parameter => parameterProperty == null ? null : owner.GetValue(parameterProperty);

        public void Update()
        {
            var command = Command;
            if (subscribed != command)
            {
                if (subscribed != null) subscribed.CanExecuteChanged -= OnCanExecuteChanged;
                subscribed = command;
                if (command != null) command.CanExecuteChanged += OnCanExecuteChanged;
            }
            Refresh();
        }

        void OnCanExecuteChanged(object sender, EventArgs e) => Refresh();

        void Refresh()
        {
            if (isEnabledProperty == null) return;
            var command = Command;
            var can = command == null || command.CanExecute(Parameter);
            var enabled = (bool)owner.GetValue(isEnabledProperty);
            if (!can && enabled)
            {
                owner.SetValueFromBinding(isEnabledProperty, false);
                disabledByCommand = true;
            }
            else if (can && disabledByCommand)
            {
                disabledByCommand = false;
                owner.SetValueFromBinding(isEnabledProperty, true);
            }
        }

        public void Execute()
        {
            var command = Command;
            var parameter = Parameter;
            if (command != null && command.CanExecute(parameter)) command.Execute(parameter);
        }
    }

    // What Button and ImageButton share: the command kept in step with IsEnabled, and what a tap on the native button does.
    public abstract class ButtonElement : View, IButtonController
    {
        CommandState commandState;

        protected void TrackCommand(BindableProperty commandProperty, BindableProperty parameterProperty) =>
            commandState = new CommandState(this, IsEnabledProperty, commandProperty, parameterProperty);

        internal void UpdateCommand() => commandState.Update();

        protected abstract void SetPressed(bool pressed);

        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        // Runs the command (when it can execute) and raises Clicked, if the button is enabled.
        public void SendClicked()
        {
            if (!IsEnabled) return;
            commandState.Execute();
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        public void SendPressed()
        {
            if (!IsEnabled) return;
            SetPressed(true);
            Pressed?.Invoke(this, EventArgs.Empty);
        }

        public void SendReleased()
        {
            if (!IsEnabled) return;
            SetPressed(false);
            Released?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// This stub has no ContentLayout property, unlike the Xamarin.Forms Button, which uses it to
    /// place the image relative to the text.
    /// </summary>
    public class Button : ButtonElement
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button), null,
            propertyChanged: (b, o, n) => ((ButtonElement)b).UpdateCommand());
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button), null,
            propertyChanged: (b, o, n) => ((ButtonElement)b).UpdateCommand());
        public static readonly BindableProperty TextColorProperty = TextElement.TextColorProperty;
        public static readonly BindableProperty TextTransformProperty = TextElement.TextTransformProperty;
        public static readonly BindableProperty FontProperty = FontElement.FontProperty;
        public static readonly BindableProperty FontFamilyProperty = FontElement.FontFamilyProperty;
        public static readonly BindableProperty FontSizeProperty = FontElement.FontSizeProperty;
        public static readonly BindableProperty FontAttributesProperty = FontElement.FontAttributesProperty;
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(Button), -1d);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Button), -1);
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(Button), null);
        public static readonly BindableProperty ImageProperty = ImageSourceProperty;
        public static readonly BindableProperty PaddingProperty = PaddingElement.PaddingProperty;
        static readonly BindablePropertyKey IsPressedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsPressed), typeof(bool), typeof(Button), false);
        public static readonly BindableProperty IsPressedProperty = IsPressedPropertyKey.BindableProperty;

        public Button() { TrackCommand(CommandProperty, CommandParameterProperty); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public Font Font { get => (Font)GetValue(FontProperty); set => SetValue(FontProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public FileImageSource Image { get => GetValue(ImageProperty) as FileImageSource; set => SetValue(ImageProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsPressed => (bool)GetValue(IsPressedProperty);

        protected override void SetPressed(bool pressed) => SetValue(IsPressedPropertyKey, pressed);
    }

    public class ImageButton : ButtonElement
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(ImageButton), null);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(ImageButton), Aspect.AspectFit);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageButton), null,
            propertyChanged: (b, o, n) => ((ButtonElement)b).UpdateCommand());
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ImageButton), null,
            propertyChanged: (b, o, n) => ((ButtonElement)b).UpdateCommand());
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(ImageButton), 0);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ImageButton), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(ImageButton), -1d);
        public static readonly BindableProperty PaddingProperty = PaddingElement.PaddingProperty;

        public ImageButton() { TrackCommand(CommandProperty, CommandParameterProperty); }

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        /// <summary>
        /// In this stub, IsPressed is a plain property. There is no IsPressedProperty, and no
        /// property-change notification is raised when SetPressed flips it. Xamarin.Forms instead
        /// exposes ImageButton.IsPressed as a read-only bindable property, as it does for Button.
        /// </summary>
        public bool IsPressed { get; private set; }

        protected override void SetPressed(bool pressed) => IsPressed = pressed;
    }
}
