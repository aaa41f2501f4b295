/*
 * Builds the footer for the upcoming appointments list: a transparent 80-unit-high row with a
 * centred spinning indicator, shown only while the page's binding context reports IsInfiniteLoad.
 * Indicator width and colour vary by platform, and the colour is looked up in the page resources
 * first, then the application resources.
 */
using System;				

using Xamarin.Forms;

namespace jalvoVan.Services.Views.AppointmentTabs
{				
	public partial class UpcomingAppointments : ContentPage
	{
		private DataTemplate CreateLoadingTemplate ()
		{
			return new DataTemplate (() =>
			{
				var loadingLayout = new StackLayout
				{
					Margin = new Thickness (0),
					Padding = new Thickness (0),
					Spacing = 0,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = Color.Transparent,
					MinimumHeightRequest = 80,
					HeightRequest = 80
				};
				// The source is the page itself, so the path goes through the page's
				// BindingContext rather than the template item's own context.
				loadingLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("BindingContext.IsInfiniteLoad", source: this));

				var indicator = new ActivityIndicator
				{
					HeightRequest = 40,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					IsRunning = true,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};

				// Platforms other than these three keep the default width.
				if (Device.RuntimePlatform == Device.UWP)
					indicator.WidthRequest = 400;
				else if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
					indicator.WidthRequest = 100;

				if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.UWP)
					indicator.Color = (Color)FindResource ("IndicatorBlue");

				loadingLayout.Children.Add (indicator);
				return loadingLayout;
			});
		}

		private object FindResource (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			// A missing key fails here, so on iOS and UWP a missing IndicatorBlue throws whenever
			// the template is created.
			throw new ArgumentException ($"No resource found for key {key}");
		}
	}
}
