/*
 * ViewCell subclass that adds a bindable SelectedBackgroundColor, which stays Color.Default unless
 * set. The class only stores this value and applies none of it itself.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.CustomRenderers
{
    public class ExtendedViewCellCore : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(ExtendedViewCellCore), Color.Default);

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}
