/*
 * Builds, in code, a rounded button for one pickup-time item, binding its text and colours to the
 * item and its command to availableRideView's parent context, and looks up resources from that
 * view outward.
 */
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Views.Cells
{
	[global::Xamarin.Forms.Xaml.XamlFilePath("Views/Cells/AvailableCarpoolViewCell.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class AvailableCarpoolViewCell : jalvoVan.ParkAndRide.Helpers.BaseTemplate
	{
		
		public AvailableCarpoolViewCell ()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each call returns a new StackLayout with one button; apart from the command, bindings
		/// use the inherited BindingContext.
		/// </summary>
		internal object LoadPickupTimeItem ()
		{
			var item = new StackLayout
			{
				StyleId = "Item",
				VerticalOptions = LayoutOptions.Center
			};

			var button = new Button
			{
				CornerRadius = 25,
				HeightRequest = 50d,
				MinimumHeightRequest = 50d,
				FontFamily = (string)FindStaticResource("IntelRegularFont"),
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(6d, 10d, 0d, 0d),
				BorderWidth = 1d,
				Padding = new Thickness(8d, 0d, 8d, 0d)
			};

			// One converter serves all three colour bindings on IsSelected; the parameter key
			// selects the colour. A missing key yields a null parameter.
			var colorConverter = (IValueConverter)FindStaticResource("dynamicButtonColorConverter");

			button.SetBinding(Button.TextProperty, new Binding("NameUIDisplay"));
			button.SetBinding(VisualElement.BackgroundColorProperty,
				new Binding("IsSelected", converter: colorConverter, converterParameter: FindStaticResource("selectedBackground")));
			button.SetBinding(Button.BorderColorProperty,
				new Binding("IsSelected", converter: colorConverter, converterParameter: FindStaticResource("selectedBorder")));
			button.SetBinding(Button.TextColorProperty,
				new Binding("IsSelected", converter: colorConverter, converterParameter: FindStaticResource("selectedText")));
			// Only this binding has an explicit source, so a tap runs the outer view's command
			// instead of one on the item.
			button.SetBinding(Button.CommandProperty,
				new Binding("ParentBindingContext.SendRequestPickupTimeCommand", source: availableRideView));
			// "." passes the whole item as parameter, identifying which time was tapped.
			button.SetBinding(Button.CommandParameterProperty, new Binding("."));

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

			item.Children.Add(button);
			return item;
		}

		private object FindStaticResource (string key)
		{
			// The nearest ancestor defining the key wins; elements without Resources are skipped.
			for (Element element = availableRideView; element != null; element = element.Parent)
			{
				if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
				{
					return value;
				}
			}

			// The ?. covers a missing Application.
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
			{
				return appValue;
			}

			return null;
		}
	}
}
