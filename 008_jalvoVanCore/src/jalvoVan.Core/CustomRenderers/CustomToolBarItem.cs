/*
 * ToolbarItem subclass that adds a bindable IsVisible flag, true by default. The class itself only
 * stores the flag.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.CustomRenderers
{
    public class CustomToolBarItem : ToolbarItem
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(CustomToolBarItem), true);

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }
    }
}
