/*
 * Builds the loading footer shown beneath the archived-post list: a full-width, transparent
 * StackLayout holding one spinning CustomLoader. Its height comes from the "ListViewFooterHeight"
 * resource through FindResource, which checks the page's own resources before the application's.
 * The footer is visible only while the bound view model reports IsInfiniteLoad, and the loader's
 * width and color depend on the runtime platform.
 */
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Views
{
    public partial class BulletinArchivedPage : ContentPage
    {
        private object LoadFooterTemplate()
        {
            var footerLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            // The resource must hold a double or this cast throws; it sets both the minimum and
            // the requested height so the footer keeps a fixed height.
            footerLayout.MinimumHeightRequest = (double)FindResource("ListViewFooterHeight");
            footerLayout.HeightRequest = (double)FindResource("ListViewFooterHeight");
            // Because the source is the page itself, the path goes through its BindingContext, so
            // the footer follows whichever view model is assigned to the page later.
            footerLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsInfiniteLoad", source: this));

            var loader = new CustomLoader
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // Platforms not listed here keep the loader's default width.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                case Device.iOS:
                    loader.WidthRequest = 100;
                    break;
                case Device.UWP:
                    loader.WidthRequest = 400;
                    break;
            }

            switch (Device.RuntimePlatform)
            {
                // Android is not listed, so the loader keeps its default color there.
                case Device.iOS:
                case Device.UWP:
                    loader.Color = Color.FromHex("#2499CE");
                    break;
            }

            footerLayout.Children.Add(loader);
            return footerLayout;
        }

        private object FindResource(string key)
        {
            // A page-level entry wins; only when the page has none for the key does the lookup
            // fall through to the application dictionary, whose indexer throws if the key is
            // missing there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
