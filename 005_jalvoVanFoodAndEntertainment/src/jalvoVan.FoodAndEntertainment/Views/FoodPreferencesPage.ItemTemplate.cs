namespace jalvoVan.FoodAndEntertainment.Views {
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Skeleton;
    using Xamarin.Forms.Skeleton.Animations;
    using Prism.Behaviors;
    using jalvoVan.Core.CustomRenderers;

    public partial class FoodPreferencesPage : ContentPage {

        private sealed partial class PreferenceItemTemplate {

            internal object LoadDataTemplate() {
                var expvc = new ExtendedViewCellCore();
                var nameScope1 = new NameScope();
                NameScope.SetNameScope(expvc, nameScope1);
                expvc.SetValue(ExtendedViewCellCore.SelectedBackgroundColorProperty, Color.Transparent);

                var sl2 = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10.0, 0.0, 12, 10.0)
                };

                var sl1 = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 10.0),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var l1 = new Label
                {
                    Margin = new Thickness(6.0, 10.0, 5.0, 2.0),
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = (string)FindStaticResource("IntelRegularFont"),
                    TextColor = (Color)FindStaticResource("DarkBlueColor"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = Device.RuntimePlatform == Device.UWP ? 20 : 18
                };
                l1.SetBinding(Label.TextProperty, "FoodCategoryName");
                l1.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                var animation = new DefaultAnimationExtension { Source = AnimationTypes.Shimmer };
                l1.SetValue(Skeleton.AnimationProperty, animation.ProvideValue(null));
                l1.SetValue(Skeleton.BackgroundColorProperty, Color.FromHex("#BBBBBB"));
                sl1.Children.Add(l1);

                var l2 = new Label
                {
                    Margin = new Thickness(6.0, 0.0),
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = (string)FindStaticResource("IntelRegularFont"),
                    TextColor = (Color)FindStaticResource("TooDarkBlueColor"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    FontSize = Device.RuntimePlatform == Device.UWP ? 18 : 16
                };
                l2.SetBinding(Label.TextProperty, "FoodCategoryDesc");
                sl1.Children.Add(l2);
                sl2.Children.Add(sl1);

                var switch1 = new CustomSwitch
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = Device.RuntimePlatform == Device.UWP ? new Thickness(0, 0, -80, 0) : new Thickness(0)
                };
                ((INameScope)nameScope1).RegisterName("switch", switch1);
                if (switch1.StyleId == null)
                {
                    switch1.StyleId = "switch";
                }
                switch1.SetBinding(Switch.IsToggledProperty, "FoodStatus");
                if (Device.RuntimePlatform == Device.UWP)
                {
                    switch1.OnColor = Color.FromHex("#00AEEF");
                }

                var e1 = new EventToCommandBehavior { EventName = "Toggled" };
                e1.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.TogglePreferenceSwitchCommand", source: FindByName("preferencePage")));
                e1.SetBinding(EventToCommandBehavior.CommandParameterProperty, ".");
                switch1.Behaviors.Add(e1);
                sl2.Children.Add(switch1);

                expvc.View = sl2;
                return expvc;
            }

            private object FindByName(string name) {
                foreach (object parent in parentValues)
                {
                    if (parent is Element element)
                    {
                        object found = element.FindByName<object>(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                return null;
            }

            private object FindStaticResource(string key) {
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }
                Application application = Application.Current;
                if (application?.Resources != null && application.Resources.TryGetValue(key, out object applicationValue))
                {
                    return applicationValue;
                }
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
