/*
 * Builds in code the list footer that shows a spinning loader while more posts are loading.
 * LoadDataTemplate makes a StackLayout with its own name scope, sizes it from the
 * "ListViewFooterHeight" resource and ties its visibility to IsInfiniteLoad on the BindingContext
 * of the element named "postsPage". FindNamedElement finds that element in parentValues. A centred
 * CustomLoader is then sized and coloured per platform.
 */
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace jalvoVan.Bulletin.Views {
    public partial class AllPostsPage : ContentPage {
        private sealed partial class PostListTemplates {
            internal sealed partial class LoadingFooterTemplate {
                internal object LoadDataTemplate() {
                    var footer = new StackLayout();
                    NameScope.SetNameScope(footer, new NameScope());
                    footer.Margin = new Thickness(0d);
                    footer.Padding = new Thickness(0d);
                    footer.Spacing = 0d;
                    footer.VerticalOptions = LayoutOptions.FillAndExpand;
                    footer.HorizontalOptions = LayoutOptions.FillAndExpand;
                    footer.BackgroundColor = Color.Transparent;
                    // The minimum and requested height both use one dynamic resource, so a change
                    // to that resource resizes the footer at runtime.
                    footer.SetDynamicResource(VisualElement.MinimumHeightRequestProperty, "ListViewFooterHeight");
                    footer.SetDynamicResource(VisualElement.HeightRequestProperty, "ListViewFooterHeight");
                    // The source is looked up once, when the template is built. The path goes
                    // through BindingContext, so the footer follows the page's view model and not
                    // the row item.
                    footer.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsInfiniteLoad", source: FindNamedElement("postsPage")));

                    var loader = new CustomLoader();
                    loader.HeightRequest = 40d;
                    loader.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    loader.IsRunning = true;
                    loader.VerticalOptions = LayoutOptions.CenterAndExpand;
                    // Platforms other than Android, iOS and UWP keep the loader's default width.
                    switch (Device.RuntimePlatform) {
                        case Device.Android:
                        case Device.iOS:
                            loader.WidthRequest = 100d;
                            break;
                        case Device.UWP:
                            loader.WidthRequest = 400d;
                            break;
                    }
                    // Android keeps the loader's default colour.
                    if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.UWP) {
                        loader.SetDynamicResource(ActivityIndicator.ColorProperty, "IndicatorBlue");
                    }
                    footer.Children.Add(loader);
                    return footer;
                }

                private object FindNamedElement(string name) {
                    // Entries are checked in order, and the first match in any scope wins. Entries
                    // that are not a BindableObject, or have no name scope, are skipped.
                    foreach (var parent in parentValues) {
                        var bindable = parent as BindableObject;
                        if (bindable == null) {
                            continue;
                        }
                        var element = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (element != null) {
                            return element;
                        }
                    }
                    return null;
                }
            }
        }
    }
}
