/*
 * Builds the visual tree for one passenger row of the current-ride list in code. The tree is a
 * frame that holds a two-by-two grid of titles and bound passenger values, a bound pickup button
 * and a coloured separator, all wrapped in an ExtendedViewCellCore with its own name scope. Styles
 * and colours are looked up by key through GetStaticResource, which checks the passed elements in
 * order, then parentValues, then the application resources. The button's command source is the
 * element named "currentRideView", located by FindReference. Both helpers throw when nothing
 * matches, so every key and that name must resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    public partial class CurrentRideViewCell : BaseTemplate
    {
        private sealed partial class cs
        {
            internal object LoadDataTemplate()
            {
                var layout = new ExtendedViewCellCore();
                INameScope nameScope = new NameScope();
                // Attaching the scope to the cell lets FindReference query it first, before
                // walking the element chain.
                NameScope.SetNameScope(layout, nameScope);

                var header = new Frame { HasShadow = false, BackgroundColor = Color.Transparent, BorderColor = Color.Transparent, HorizontalOptions = LayoutOptions.FillAndExpand };
                var headerStack = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = -6, Margin = new Thickness(0, 0, 0, 0), HorizontalOptions = LayoutOptions.StartAndExpand };
                var contentGrid = new Grid
                {
                    Margin = new OnPlatform<Thickness> { Platforms = { new On { Platform = new List<string> { "iOS" }, Value = "0,0,0,0" } } },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };
                var headerLabelStack = new StackLayout { HorizontalOptions = LayoutOptions.StartAndExpand, Orientation = StackOrientation.Vertical };
                // Titles go in row 0 and bound values in row 1. The 2:1 star columns split the
                // width so that, for example, 300 units gives 200 to the name and 100 to the
                // pickup time.
                var headerGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    }
                };

                var passengerNameTitle = new Label { Text = AppResources.PassengerName };
                // Elements are passed from the label outward to the cell, so the nearest
                // dictionary holding the key wins.
                passengerNameTitle.Style = (Style)GetStaticResource("Font14_label_Grey", passengerNameTitle, headerGrid, headerLabelStack, contentGrid, headerStack, header, layout);
                headerGrid.Children.Add(passengerNameTitle, 0, 0);

                var pickupTimeTitle = new Label { Text = AppResources.PickupTime };
                pickupTimeTitle.Style = (Style)GetStaticResource("Font14_label_Grey", pickupTimeTitle, headerGrid, headerLabelStack, contentGrid, headerStack, header, layout);
                headerGrid.Children.Add(pickupTimeTitle, 1, 0);

                var passengerName = new Label();
                passengerName.SetBinding(Label.TextProperty, new Binding("PassengerName"));
                passengerName.Style = (Style)GetStaticResource("Font14_label_Grey", passengerName, headerGrid, headerLabelStack, contentGrid, headerStack, header, layout);
                // This local value takes precedence over any text colour the style sets.
                passengerName.TextColor = (Color)GetStaticResource("DarkBlackColor", passengerName, headerGrid, headerLabelStack, contentGrid, headerStack, header, layout);
                headerGrid.Children.Add(passengerName, 0, 1);

                var pickupTime = new Label();
                pickupTime.SetBinding(Label.TextProperty, new Binding("PickupTimeUIDisplay", BindingMode.TwoWay));
                pickupTime.Style = (Style)GetStaticResource("Font14_label_Grey", pickupTime, headerGrid, headerLabelStack, contentGrid, headerStack, header, layout);
                pickupTime.TextColor = (Color)GetStaticResource("DarkBlackColor", pickupTime, headerGrid, headerLabelStack, contentGrid, headerStack, header, layout);
                headerGrid.Children.Add(pickupTime, 1, 1);

                headerLabelStack.Children.Add(headerGrid);

                var pickupButton = new Button();
                pickupButton.SetBinding(Button.TextProperty, new Binding("PickupButtonName", BindingMode.TwoWay));
                // headerGrid is left out of the chain because the button sits in headerLabelStack,
                // not in the grid.
                pickupButton.Style = (Style)GetStaticResource("ButtonBlueStyle", pickupButton, headerLabelStack, contentGrid, headerStack, header, layout);
                pickupButton.HorizontalOptions = LayoutOptions.EndAndExpand;
                // This runs while the template is built, so a missing "currentRideView" stops cell
                // creation with an InvalidOperationException.
                var currentRideView = FindReference("currentRideView", nameScope, pickupButton, headerLabelStack, contentGrid, headerStack, header, layout);
                // The explicit source binds the command to the referenced element's
                // ParentBindingContext, so the row's own item doesn't need to expose the command.
                pickupButton.SetBinding(Button.CommandProperty, new Binding("ParentBindingContext.UpdatePassengerRideCommand", source: currentRideView));
                // "." passes the row's own binding context (the passenger item) to the command.
                pickupButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                pickupButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPickupButtonVisible", BindingMode.TwoWay));
                headerLabelStack.Children.Add(pickupButton);

                // The -5 top margin pulls the 4-unit bar up against the content above it.
                var separator = new BoxView { HeightRequest = 4d, HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(0, -5, 0, 0) };
                separator.BackgroundColor = (Color)GetStaticResource("SkyBlueColor", separator, headerLabelStack, contentGrid, headerStack, header, layout);
                headerLabelStack.Children.Add(separator);

                contentGrid.Children.Add(headerLabelStack);
                headerStack.Children.Add(contentGrid);
                header.Content = headerStack;
                // The tree is assembled from the inside out, and the finished frame becomes the
                // cell's view.
                layout.View = header;
                return layout;
            }

            private object GetStaticResource(string key, params object[] elements)
            {
                foreach (var element in elements.Concat(parentValues))
                {
                    var provider = element as IResourcesProvider;
                    // A provider's dictionary is read only once IsResourcesCreated is true.
                    // Otherwise the element is used directly if it is a ResourceDictionary.
                    var resources = provider != null && provider.IsResourcesCreated ? provider.Resources : element as ResourceDictionary;
                    if (resources != null && resources.TryGetValue(key, out var value))
                        return value;
                }

                // This is the last fallback, and it is skipped when no application is running.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;

                // An unknown key fails loudly here rather than leaving the property unset.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            private object FindReference(string name, INameScope scope, params object[] elements)
            {
                // A null scope yields null here, and the search then falls through to the element
                // chain.
                var value = scope?.FindByName(name);
                if (value != null)
                    return value;

                foreach (var element in elements.Concat(parentValues))
                {
                    // Only a BindableObject can carry an attached name scope, so other elements
                    // are skipped.
                    if (!(element is BindableObject bindable))
                        continue;
                    var elementScope = NameScope.GetNameScope(bindable);
                    if (elementScope == null)
                        continue;
                    value = elementScope.FindByName(name);
                    if (value != null)
                        return value;
                }

                throw new InvalidOperationException($"Can not find the object referenced by `{name}`");
            }
        }
    }
}
