/*
 * Image subclass that adds four bindable properties: Color, CornerRadiusX, ShowFrame and Size.
 * Each is stored through a BindableProperty, so bindings, styles and change notification work on
 * it. Their defaults are Color.Default, 0, false and 0. The class holds no logic beyond the CLR
 * wrappers.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.Custom
{
    public class MaterialImage : Image
    {
        /// <summary>
        /// The name given here must match the wrapper property name, or XAML bindings and styles
        /// won't resolve it; the same holds for the three properties below.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(MaterialImage), Color.Default);

        public static readonly BindableProperty CornerRadiusXProperty =
            BindableProperty.Create(nameof(CornerRadiusX), typeof(double), typeof(MaterialImage), 0d);

        public static readonly BindableProperty ShowFrameProperty =
            BindableProperty.Create(nameof(ShowFrame), typeof(bool), typeof(MaterialImage), false);

        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(double), typeof(MaterialImage), 0d);

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public double CornerRadiusX
        {
            get { return (double)GetValue(CornerRadiusXProperty); }
            set { SetValue(CornerRadiusXProperty, value); }
        }

        public bool ShowFrame
        {
            get { return (bool)GetValue(ShowFrameProperty); }
            set { SetValue(ShowFrameProperty, value); }
        }

        public double Size
        {
            get { return (double)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }
    }
}
