/*
 * Bindable view that carries an icon name and a selected colour and raises ClickActionButton on
 * each tap.
 */
using System;
using Xamarin.Forms;

namespace jalvoVan.Core.Controls
{
    public class ActionButtonView : View
    {
        /// <summary>
        /// The colour stays Color.Default until a style or binding sets it.
        /// </summary>
        public static readonly BindableProperty SelectedColorProperty =
            BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(ActionButtonView), Color.Default);

        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(string), typeof(ActionButtonView), null);

        public event EventHandler ClickActionButton;

        public ActionButtonView()
        {
            var tap = new TapGestureRecognizer();
            // The sender is always this view and the arguments are EventArgs.Empty, whatever the
            // gesture; with no subscriber, a tap does nothing.
            tap.Tapped += (sender, e) => ClickActionButton?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
    }
}
