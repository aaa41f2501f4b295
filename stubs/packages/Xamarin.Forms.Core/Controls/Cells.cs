// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): Cell and ViewCell.
using System;

namespace Xamarin.Forms
{
    public abstract class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);

        double height = -1;

        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

        public double Height
        {
            get => height;
            set
            {
                if (height == value) return;
                OnPropertyChanging();
                height = value;
                OnPropertyChanged();
            }
        }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        public event EventHandler Tapped;
        public event EventHandler ForceUpdateSizeRequested;

        // What the list's platform does when the row comes into view / leaves it.
        public void SendAppearing()
        {
            OnAppearing();
            (Parent as ListView)?.SendCellAppearing(this);
        }

        public void SendDisappearing()
        {
            OnDisappearing();
            (Parent as ListView)?.SendCellDisappearing(this);
        }

        /// <summary>
        /// This stub raises ForceUpdateSizeRequested at once on every call. Xamarin.Forms raises it
        /// only when the parent ListView has uneven rows, and it coalesces repeated calls.
        /// </summary>
        public void ForceUpdateSize() => ForceUpdateSizeRequested?.Invoke(this, EventArgs.Empty);

        protected virtual void OnAppearing() => Appearing?.Invoke(this, EventArgs.Empty);
        protected virtual void OnDisappearing() => Disappearing?.Invoke(this, EventArgs.Empty);
        protected internal virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        View view;

        public View View
        {
            get => view;
            set
            {
                if (view == value) return;
                OnPropertyChanging();
                var old = view;
                view = value;
                ReplaceLogicalChild(old, value);
                OnPropertyChanged();
            }
        }
    }
}
