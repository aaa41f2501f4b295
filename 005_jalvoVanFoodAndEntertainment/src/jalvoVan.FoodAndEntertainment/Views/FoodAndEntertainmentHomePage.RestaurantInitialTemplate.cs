/*
 * Builds a list-cell template that shows a restaurant's name initial in a centered label bound to
 * the cell's data item, with a fading gray skeleton placeholder while the item's ShowShimmer flag
 * is true. The font size depends on the runtime platform. The font family is looked up in the
 * page's resources first, then the application's.
 */
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Models;
using jalvoVan.FoodAndEntertainment.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;
using SkeletonView = Xamarin.Forms.Skeleton.Skeleton;

namespace jalvoVan.FoodAndEntertainment.Views
{
    public partial class FoodAndEntertainmentHomePage : ContentPage
    {
        private DataTemplate CreateRestaurantInitialTemplate()
        {
            // The factory runs for each cell created, so every cell gets its own label and
            // animation instance.
            return new DataTemplate(() =>
            {
                var initialLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontFamily = (string)FindStaticResource("IntelRegularFont"),
                    MinimumHeightRequest = 50d,
                    WidthRequest = 50d,
                    TextColor = Color.FromHex("#252525")
                };
                initialLabel.SetBinding(Label.TextProperty, "RestaurantNameInitial");
                // While the bound ShowShimmer value is true, the skeleton is busy and uses the
                // fade animation and gray background set below.
                initialLabel.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");

                var animation = new DefaultAnimationExtension
                {
                    Source = AnimationTypes.Fade
                }.ProvideValue(null);
                initialLabel.SetValue(SkeletonView.AnimationProperty, animation);
                initialLabel.SetValue(SkeletonView.BackgroundColorProperty, Color.FromHex("#BBBBBB"));

                // On any other platform the label keeps its default font size.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                    case Device.iOS:
                        initialLabel.FontSize = 14d;
                        break;
                    case Device.UWP:
                        initialLabel.FontSize = 16d;
                        break;
                }

                return new ViewCell { View = initialLabel };
            });
        }

        /// <summary>
        /// A page-level entry takes precedence over an application one with the same key. If
        /// neither dictionary has the key, the application indexer throws.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
