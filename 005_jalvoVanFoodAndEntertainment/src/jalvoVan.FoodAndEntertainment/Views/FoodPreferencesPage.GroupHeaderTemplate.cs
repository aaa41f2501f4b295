/*
 * Builds the data template for grouped food preference list headers. Each header cell is a 60-unit
 * vertical stack holding one label bound to the group's GroupName. The stack and the label both
 * bind their skeleton busy state to ShowShimmer, so the header can show a fading placeholder while
 * the data loads.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using jalvoVan.Core;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Helpers;
using Prism.Navigation;
using jalvoVan.Core.Controls;
using jalvoVan.FoodAndEntertainment.ViewModels;
using jalvoVan.Core.CustomRenderers;

namespace jalvoVan.FoodAndEntertainment.Views
{
	public partial class FoodPreferencesPage : ContentPage
	{
        private static DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs once for each header cell the list creates, so every cell gets its
            // own views and looks up the app resources at that time.
            return new DataTemplate(() =>
            {
                var headerStack = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HeightRequest = 60
                };
                headerStack.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                headerStack.SetValue(Skeleton.AnimationProperty, new DefaultAnimation(AnimationTypes.Fade));
                // The label added below shares the ShowShimmer binding, so the stack and the label
                // switch to and from the placeholder together.
                headerStack.SetValue(Skeleton.IsParentProperty, true);

                var headerLabel = new Label
                {
                    Margin = new Thickness(16, 0, 0, 0),
                    FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                    TextColor = (Color)Application.Current.Resources["DarkBlackColor"],
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.RuntimePlatform == Device.UWP ? 26d : 24d
                };
                headerLabel.SetBinding(Label.TextProperty, "GroupName");
                headerLabel.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                headerLabel.SetValue(Skeleton.AnimationProperty, new DefaultAnimation(AnimationTypes.Fade));
                // This grey fill is the placeholder colour shown in place of the text while
                // ShowShimmer is true.
                headerLabel.SetValue(Skeleton.BackgroundColorProperty, Color.FromHex("#BBBBBB"));

                headerStack.Children.Add(headerLabel);

                return new ExtendedViewCellCore { View = headerStack };
            });
        }
    }
}
