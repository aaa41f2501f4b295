/*
 * Builds one cancel-reason entry in code: a centered StackLayout holding a single rounded button
 * whose text, colors and command come from bindings on the item. Static resources and named
 * elements are found by searching a parent chain made of the new button, the new layout, and then
 * parentValues in order. Resources also fall back to the application's resources. Tapping the
 * button runs the command found on the element named "currentRideView" and passes the item itself
 * as the parameter.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace jalvoVan.ParkAndRide.Views.Cells {
    public partial class CurrentRideViewCell : global::jalvoVan.ParkAndRide.Helpers.BaseTemplate {
        
        private sealed partial class ct {
            
            internal object LoadDataTemplate() {
                var item = new StackLayout();
                var button = new Button();

                var nameScope = new NameScope();
                // The name scope is attached to the layout so that FindByName can reach it through
                // the parents array; "Item" is registered in it.
                NameScope.SetNameScope(item, nameScope);
                ((INameScope)nameScope).RegisterName("Item", item);
                // A StyleId that is already set is kept.
                if (item.StyleId == null)
                    item.StyleId = "Item";
                item.VerticalOptions = LayoutOptions.Center;

                // Slot 0 holds the button, slot 1 the layout, and parentValues fill the rest; with
                // three parent values the array has five slots. Searches stop at the first match,
                // so nearer elements win over outer ones.
                var parents = new object[parentValues.Length + 2];
                Array.Copy(parentValues, 0, parents, 2, parentValues.Length);
                parents[0] = button;
                parents[1] = item;

                button.CornerRadius = 25;
                button.HeightRequest = 50;
                button.MinimumHeightRequest = 50;
                button.FontFamily = (string)FindResource(parents, "IntelRegularFont");
                button.SetBinding(Button.TextProperty, new Binding("Name"));
                button.VerticalOptions = LayoutOptions.Center;
                // The same converter serves all three color bindings on IsSelected; only the
                // converter parameter picks which color pair it uses.
                button.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsSelected",
                    converter: (IValueConverter)FindResource(parents, "dynamicButtonColorConverter"),
                    converterParameter: FindResource(parents, "selectedBackground")));
                button.SetBinding(Button.BorderColorProperty, new Binding("IsSelected",
                    converter: (IValueConverter)FindResource(parents, "dynamicButtonColorConverter"),
                    converterParameter: FindResource(parents, "selectedBorder")));
                button.SetBinding(Button.TextColorProperty, new Binding("IsSelected",
                    converter: (IValueConverter)FindResource(parents, "dynamicButtonColorConverter"),
                    converterParameter: FindResource(parents, "selectedText")));
                button.Margin = new Thickness(6, 10, 0, 0);
                button.BorderWidth = 1;
                button.Padding = new Thickness(8, 0, 8, 0);
                button.SetBinding(Button.CommandProperty, new Binding("ParentBindingContext.CancelReasonCommand",
                    source: FindByName(parents, "currentRideView")));
                button.SetBinding(Button.CommandParameterProperty, new Binding("."));
                // Platforms other than these three keep the default font size.
                switch (Device.RuntimePlatform) {
                    case Device.Android:
                    case Device.iOS:
                        button.FontSize = 14;
                        break;
                    case Device.UWP:
                        button.FontSize = 16;
                        break;
                }

                item.Children.Add(button);
                return item;
            }

            /// <summary>
            /// Checks each parent in order, reading a VisualElement's own Resources or a
            /// ResourceDictionary directly, then the application's resources, and throws
            /// KeyNotFoundException if the key is nowhere.
            /// </summary>
            private static object FindResource(object[] parents, string key) {
                foreach (var parent in parents) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                        return dictionaryValue;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }

            /// <summary>
            /// Returns the first non-null match from any parent's name scope, or null when none
            /// matches.
            /// </summary>
            private static object FindByName(object[] parents, string name) {
                foreach (var parent in parents) {
                    if (parent is BindableObject bindable) {
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }
    }
}
