/*
 * Builds the per-item template for the page's day list: each day becomes a round button sized per
 * platform, with its text, colours and command bound to that day.
 */
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    public partial class CreateCommutePage : ContentPage
    {
		private DataTemplate CreateDayItemTemplate ()
		{
			// The factory runs for each realized item, so every day gets its own button and
			// layout.
			return new DataTemplate (() =>
			{
				var dayButton = new Button
				{
					StyleId = "dayButton",
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness (4, 0, 4, 0),
					CornerRadius = (int)PlatformValue (25, 29),
					FontSize = PlatformValue (11, 13),
					HeightRequest = PlatformValue (50, 55),
					WidthRequest = PlatformValue (50, 55),
					BorderWidth = PlatformValue (1, 2)
				};
				dayButton.SetBinding (Button.TextProperty, "Name");
				dayButton.SetBinding (VisualElement.BackgroundColorProperty, "BackgroundColor");
				dayButton.SetBinding (Button.BorderColorProperty, "BorderColor");
				dayButton.SetBinding (Button.TextColorProperty, "TextColor");
				// The command comes from DayList's context, because each button's own context is a
				// single day.
				dayButton.SetBinding (Button.CommandProperty, new Binding ("BindingContext.SelectDayCommand", source: DayList));
				// "." passes the bound day itself as the command parameter.
				dayButton.SetBinding (Button.CommandParameterProperty, ".");

				var item = new StackLayout
				{
					StyleId = "Item",
					VerticalOptions = LayoutOptions.Center
				};
				item.Children.Add (dayButton);
				return item;
			});
		}

		private static double PlatformValue (double mobile, double uwp)
		{
			// Android and iOS share the smaller values; any other platform yields 0.
			switch (Device.RuntimePlatform)
			{
				case Device.Android:
				case Device.iOS:
					return mobile;
				case Device.UWP:
					return uwp;
				default:
					return 0;
			}
		}
	}

}
