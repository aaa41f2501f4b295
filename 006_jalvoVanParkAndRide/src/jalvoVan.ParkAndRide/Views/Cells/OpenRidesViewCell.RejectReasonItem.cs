/*
 * Builds one selectable reason button for the open-rides cell. The button's text, colors and
 * command are bound to the item's Name and IsSelected and to the view's command. Resources are
 * found by walking up the parent chain, falling back to application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Cells
{
	public partial class OpenRidesViewCell : Helpers.BaseTemplate
	{
		private View CreateRejectReasonItem()
		{
			var item = new StackLayout
			{
				StyleId = "Item",
				VerticalOptions = LayoutOptions.Center
			};

			var button = new Button
			{
				CornerRadius = 25,
				HeightRequest = 50,
				MinimumHeightRequest = 50,
				FontFamily = (string)FindResource("IntelRegularFont"),
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(6, 10, 0, 0),
				BorderWidth = 1,
				Padding = new Thickness(8, 0, 8, 0)
			};

			// Other platforms keep the button's default font size.
			switch (Device.RuntimePlatform)
			{
				case Device.Android:
				case Device.iOS:
					button.FontSize = 14;
					break;
				case Device.UWP:
					button.FontSize = 16;
					break;
			}

			var colorConverter = (IValueConverter)FindResource("dynamicButtonColorConverter");

			button.SetBinding(Button.TextProperty, new Binding("Name"));
			// All three colors share one converter, and the parameter resource chooses which color
			// set applies.
			button.SetBinding(VisualElement.BackgroundColorProperty,
				new Binding("IsSelected", converter: colorConverter, converterParameter: FindResource("selectedBackground")));
			button.SetBinding(Button.BorderColorProperty,
				new Binding("IsSelected", converter: colorConverter, converterParameter: FindResource("selectedBorder")));
			button.SetBinding(Button.TextColorProperty,
				new Binding("IsSelected", converter: colorConverter, converterParameter: FindResource("selectedText")));
			// The command comes from openRideView instead of the item, so every button invokes one
			// command and passes its own item.
			button.SetBinding(Button.CommandProperty,
				new Binding("ParentBindingContext.RejectReasonCommand", source: openRideView));
			button.SetBinding(Button.CommandParameterProperty, new Binding("."));

			item.Children.Add(button);
			return item;
		}

		private object FindResource(string key)
		{
			// The nearest ancestor's key wins. If no dictionary has the key, null is returned, and
			// the casts above yield null without throwing.
			for (Element element = this; element != null; element = element.Parent)
			{
				if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
					return value;
			}

			var appResources = Application.Current?.Resources;
			if (appResources != null && appResources.TryGetValue(key, out var appValue))
				return appValue;

			return null;
		}
	}
}
