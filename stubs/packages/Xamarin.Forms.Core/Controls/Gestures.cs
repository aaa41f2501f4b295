// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): TapGestureRecognizer, PanGestureRecognizer, PinchGestureRecognizer and their platform hooks (Send… methods the screen calls).
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }

        public event EventHandler Tapped;

        // What the platform does when the view is tapped NumberOfTapsRequired times: runs the command (when it can execute) and raises Tapped with TappedEventArgs.
        public void SendTapped(View sender)
        {
            var command = Command;
            var parameter = CommandParameter;
            if (command != null && command.CanExecute(parameter)) command.Execute(parameter);
            Tapped?.Invoke(sender, new TappedEventArgs(parameter));
        }
    }

    public class PanGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PanUpdatedEventArgs> PanUpdated;

        public void SendPanStarted(Element sender, int gestureId) => PanUpdated?.Invoke(sender, new PanUpdatedEventArgs(GestureStatus.Started, gestureId));
        public void SendPan(Element sender, double totalX, double totalY, int gestureId) => PanUpdated?.Invoke(sender, new PanUpdatedEventArgs(GestureStatus.Running, gestureId, totalX, totalY));
        public void SendPanCompleted(Element sender, int gestureId) => PanUpdated?.Invoke(sender, new PanUpdatedEventArgs(GestureStatus.Completed, gestureId));
        public void SendPanCanceled(Element sender, int gestureId) => PanUpdated?.Invoke(sender, new PanUpdatedEventArgs(GestureStatus.Canceled, gestureId));
    }

    public sealed class PinchGestureRecognizer : GestureRecognizer
    {
        public bool IsPinching { get; private set; }

        public event EventHandler<PinchGestureUpdatedEventArgs> PinchUpdated;

        public void SendPinchStarted(Element sender, Point initialScalePoint)
        {
            IsPinching = true;
            PinchUpdated?.Invoke(sender, new PinchGestureUpdatedEventArgs(GestureStatus.Started, 1, initialScalePoint));
        }

        public void SendPinch(Element sender, double scale, Point currentScalePoint)
            => PinchUpdated?.Invoke(sender, new PinchGestureUpdatedEventArgs(GestureStatus.Running, scale, currentScalePoint));

        public void SendPinchEnded(Element sender)
        {
            IsPinching = false;
            PinchUpdated?.Invoke(sender, new PinchGestureUpdatedEventArgs(GestureStatus.Completed));
        }

        public void SendPinchCanceled(Element sender)
        {
            IsPinching = false;
            PinchUpdated?.Invoke(sender, new PinchGestureUpdatedEventArgs(GestureStatus.Canceled));
        }
    }
}
