// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): MenuItem, ToolbarItem, IMenuItemController.
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public interface IMenuItemController
    {
        bool IsEnabled { get; set; }
        void Activate();
    }

    public abstract class BaseMenuItem : Element { }

    public class MenuItem : BaseMenuItem, IMenuItemController
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem), null,
            propertyChanged: (b, o, n) => ((MenuItem)b).commandState.Update());
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuItem), null,
            propertyChanged: (b, o, n) => ((MenuItem)b).commandState.Update());
        public static readonly BindableProperty IsDestructiveProperty = BindableProperty.Create(nameof(IsDestructive), typeof(bool), typeof(MenuItem), false);
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(MenuItem), null);
        public static readonly BindableProperty IconProperty = IconImageSourceProperty;
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

        readonly CommandState commandState;

        public MenuItem() { commandState = new CommandState(this, IsEnabledProperty, CommandProperty, CommandParameterProperty); }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public bool IsDestructive { get => (bool)GetValue(IsDestructiveProperty); set => SetValue(IsDestructiveProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public FileImageSource Icon { get => GetValue(IconProperty) as FileImageSource; set => SetValue(IconProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

        public event EventHandler Clicked;

        protected virtual void OnClicked() => Clicked?.Invoke(this, EventArgs.Empty);

        // What choosing the item on the platform does: runs the command (when it can execute) and raises Clicked, if the item is enabled.
        public void Activate()
        {
            if (!IsEnabled) return;
            commandState.Execute();
            OnClicked();
        }
    }

    /// <summary>
    /// Unlike the Xamarin.Forms ToolbarItem, which adds Order and Priority to choose where and in
    /// what sequence the item is shown, this stub adds nothing to MenuItem.
    /// </summary>
    public class ToolbarItem : MenuItem
    {
        public ToolbarItem() { }
    }
}
