/*
 * Builds the visual tree for one row of a food preference list in code. Each row is a cell holding
 * a horizontal row with two stacked labels and a toggle switch, all bound to the row's data item.
 * Fonts and colours come from FindStaticResource, which searches the objects in parentValues and
 * then the application's resources. The switch's Toggled event is forwarded to a command that is
 * found through FindByName on the element named "preferencePage". Each call of LoadDataTemplate
 * returns a new cell with its own name scope.
 */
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

            /// <summary>
            /// The bindings use paths only, so they resolve against the cell's BindingContext,
            /// which is the row item.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ExtendedViewCellCore();
                var nameScope = new NameScope();
                // A separate scope per cell lets every cell register its switch under the same
                // name "switch" without the names clashing.
                NameScope.SetNameScope(cell, nameScope);
                // A transparent selected background means selecting a row shows no highlight
                // colour.
                cell.SetValue(ExtendedViewCellCore.SelectedBackgroundColorProperty, Color.Transparent);

                var rowStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10.0, 0.0, 12, 10.0)
                };

                var textStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 10.0),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var categoryNameLabel = new Label
                {
                    Margin = new Thickness(6.0, 10.0, 5.0, 2.0),
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = (string)FindStaticResource("IntelRegularFont"),
                    TextColor = (Color)FindStaticResource("DarkBlueColor"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = Device.RuntimePlatform == Device.UWP ? 20 : 18
                };
                categoryNameLabel.SetBinding(Label.TextProperty, "FoodCategoryName");
                // IsBusy follows ShowShimmer, and the shimmer animation and placeholder colour set
                // below apply while it is busy.
                categoryNameLabel.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                var animation = new DefaultAnimationExtension { Source = AnimationTypes.Shimmer };
                // The markup extension is used outside XAML here, so ProvideValue is called
                // directly with a null service provider.
                categoryNameLabel.SetValue(Skeleton.AnimationProperty, animation.ProvideValue(null));
                categoryNameLabel.SetValue(Skeleton.BackgroundColorProperty, Color.FromHex("#BBBBBB"));
                textStack.Children.Add(categoryNameLabel);

                var categoryDescriptionLabel = new Label
                {
                    Margin = new Thickness(6.0, 0.0),
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = (string)FindStaticResource("IntelRegularFont"),
                    TextColor = (Color)FindStaticResource("TooDarkBlueColor"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    FontSize = Device.RuntimePlatform == Device.UWP ? 18 : 16
                };
                categoryDescriptionLabel.SetBinding(Label.TextProperty, "FoodCategoryDesc");
                textStack.Children.Add(categoryDescriptionLabel);
                rowStack.Children.Add(textStack);

                var preferenceSwitch = new CustomSwitch
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = Device.RuntimePlatform == Device.UWP ? new Thickness(0, 0, -80, 0) : new Thickness(0)
                };
                ((INameScope)nameScope).RegisterName("switch", preferenceSwitch);
                // StyleId is filled in only when it is still null, so an existing value is kept.
                if (preferenceSwitch.StyleId == null)
                {
                    preferenceSwitch.StyleId = "switch";
                }
                preferenceSwitch.SetBinding(Switch.IsToggledProperty, "FoodStatus");
                if (Device.RuntimePlatform == Device.UWP)
                {
                    preferenceSwitch.OnColor = Color.FromHex("#00AEEF");
                }

                var toggledBehavior = new EventToCommandBehavior { EventName = "Toggled" };
                // The command comes from the page's BindingContext, not from the row item, because
                // the binding source is the element named "preferencePage".
                toggledBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.TogglePreferenceSwitchCommand", source: FindByName("preferencePage")));
                // The path "." passes the row's own binding context, the item itself, as the
                // command parameter.
                toggledBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, ".");
                preferenceSwitch.Behaviors.Add(toggledBehavior);
                rowStack.Children.Add(preferenceSwitch);

                cell.View = rowStack;
                return cell;
            }

            /// <summary>
            /// Walks parentValues in order and returns the first non-null match. Entries that are
            /// not Elements are skipped, and the method returns null when no entry has the name.
            /// </summary>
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

            /// <summary>
            /// Returns the first parent's resource that has the key, then tries the application's
            /// resources. If neither has it, a KeyNotFoundException is thrown and building the cell
            /// fails. A value of the wrong type makes the caller's cast throw.
            /// </summary>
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
