/*
 * Builds the view for one pickup-time item: a centered StackLayout holding a rounded Button whose
 * text, colors and command come from bindings. The three colors all bind to IsSelected through one
 * converter, and only the resource passed as converter parameter differs between them. Resources
 * and the named element are found by walking parentValues, with resources falling back to
 * application resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace jalvoVan.ParkAndRide.Views.Cells
{
	public partial class OpenRidesViewCell : global::jalvoVan.ParkAndRide.Helpers.BaseTemplate
	{
		private sealed partial class cu
		{
			internal object LoadDataTemplate()
			{
				var itemLayout = new StackLayout();
				var nameScope = new NameScope();
				// The layout gets its own name scope, so "Item" is registered locally rather than
				// in an enclosing scope.
				NameScope.SetNameScope(itemLayout, nameScope);
				((INameScope)nameScope).RegisterName("Item", itemLayout);
				if (itemLayout.StyleId == null)
					itemLayout.StyleId = "Item";
				itemLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);

				var button = new Button();
				button.SetValue(Button.CornerRadiusProperty, 25);
				button.SetValue(VisualElement.HeightRequestProperty, 50d);
				button.SetValue(VisualElement.MinimumHeightRequestProperty, 50d);
				button.FontFamily = (string)FindResource("IntelRegularFont");
				button.SetBinding(Button.TextProperty, new Binding("NameUIDisplay"));
				button.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
				// Background, border and text colors change together when IsSelected flips,
				// because all three use the same converter.
				button.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsSelected",
					converter: (IValueConverter)FindResource("dynamicButtonColorConverter"),
					converterParameter: FindResource("selectedBackground")));
				button.SetBinding(Button.BorderColorProperty, new Binding("IsSelected",
					converter: (IValueConverter)FindResource("dynamicButtonColorConverter"),
					converterParameter: FindResource("selectedBorder")));
				button.SetBinding(Button.TextColorProperty, new Binding("IsSelected",
					converter: (IValueConverter)FindResource("dynamicButtonColorConverter"),
					converterParameter: FindResource("selectedText")));
				button.SetValue(View.MarginProperty, new Thickness(6, 10, 0, 0));
				button.SetValue(Button.BorderWidthProperty, 1d);
				button.SetValue(Button.PaddingProperty, new Thickness(8, 0, 8, 0));
				// The command comes from the openRideView element's ParentBindingContext rather
				// than from the item's context, and the "." binding passes the item itself as the
				// parameter.
				button.SetBinding(Button.CommandProperty, new Binding("ParentBindingContext.PickupTimeCommand",
					source: FindByName("openRideView")));
				button.SetBinding(Button.CommandParameterProperty, new Binding("."));
				// On other platforms the Button keeps its default font size.
				switch (Device.RuntimePlatform)
				{
					case Device.Android:
					case Device.iOS:
						button.FontSize = 14d;
						break;
					case Device.UWP:
						button.FontSize = 16d;
						break;
				}
				itemLayout.Children.Add(button);
				return itemLayout;
			}

			/// <summary>
			/// The first match in parentValues order wins, whether it is in a VisualElement's
			/// Resources or in a ResourceDictionary entry. A key found nowhere throws, so building
			/// the template fails.
			/// </summary>
			private object FindResource(string key)
			{
				object value;
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value))
						return value;
					if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
						return value;
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}

			/// <summary>
			/// BindableObjects without a name scope are skipped, and the first non-null match wins.
			/// Returns null if no entry has the name.
			/// </summary>
			private object FindByName(string name)
			{
				foreach (var parent in parentValues)
				{
					if (parent is BindableObject bindable)
					{
						var scope = NameScope.GetNameScope(bindable);
						var found = scope?.FindByName(name);
						if (found != null)
							return found;
					}
				}
				return null;
			}
		}
	}
}
