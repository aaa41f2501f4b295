/*
 * Builds, in code, the list cell for one day of slots. The cell holds a date label, a nested list
 * of sessions drawn by a session template, a red notice for when no slots exist, and a divider
 * line. Resources are looked up first on the elements in parentValues, then on the application.
 * The session template gets this cell's own elements placed ahead of that chain, so its lookups
 * search the nearest containers first.
 */
using System.Linq;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
	public partial class DateAndTimeSlotPage : ContentPage
	{
		private sealed partial class EventDayTemplate
		{
			/// <summary>
			/// Ordered objects searched for resources, nearest first. It must be assigned before
			/// LoadDataTemplate runs, because FindResource enumerates it.
			/// </summary>
			internal object[] parentValues;

			internal DateAndTimeSlotPage root;

			internal object LoadDataTemplate()
			{
				var extendedViewCellCore = new ExtendedViewCellCore();
				extendedViewCellCore.SetValue(ExtendedViewCellCore.SelectedBackgroundColorProperty, Color.Transparent);

				var stackLayout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Margin = new Thickness(8)
				};

				var label = new Label
				{
					Style = (Style)FindResource("Font14_label_Grey"),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(8, 0, 0, 0)
				};
				label.SetBinding(Label.TextProperty, new Binding("SlotDate", converter: (IValueConverter)FindResource("dateConverter"), converterParameter: "DDMMYYYY"));
				// The date label shows only when the stringToBool converter, given the "Zero"
				// resource as its parameter, turns SlotDate into true.
				label.SetBinding(VisualElement.IsVisibleProperty, new Binding("SlotDate", converter: (IValueConverter)FindResource("stringToBool"), converterParameter: FindResource("Zero")));
				stackLayout.Children.Add(label);

				var customListView = new CustomListView
				{
					Margin = new Thickness(8, 0, 0, 0),
					HasUnevenRows = true,
					SeparatorVisibility = SeparatorVisibility.None
				};
				customListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "SessionList");
				customListView.SetBinding(VisualElement.HeightRequestProperty, "ListHeightRequest");
				var sessionTemplateLoader = new EventSessionTemplate { root = root };
				var sessionTemplate = new DataTemplate(sessionTemplateLoader.LoadDataTemplate);
				// The order is template, list view, stack and cell, then this template's parents.
				// A key found on a nearer element therefore wins over the same key further out.
				sessionTemplateLoader.parentValues = new object[] { sessionTemplate, customListView, stackLayout, extendedViewCellCore }.Concat(parentValues).ToArray();
				customListView.ItemTemplate = sessionTemplate;
				stackLayout.Children.Add(customListView);

				var emptySlotLabel = new Label
				{
					Style = (Style)FindResource("Font14_SkyBlue_Reglr"),
					TextColor = Color.Red,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				emptySlotLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNoSlotsAvailable");
				emptySlotLabel.SetBinding(Label.TextProperty, "EmptySlotText");
				stackLayout.Children.Add(emptySlotLabel);

				var boxView = new BoxView
				{
					HeightRequest = 1,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = (Color)FindResource("LightGreyColor"),
					Margin = new Thickness(38, 16, 0, 0)
				};
				stackLayout.Children.Add(boxView);

				extendedViewCellCore.View = stackLayout;
				return extendedViewCellCore;
			}

			/// <summary>
			/// Returns the first match in search order. Returns null when no parent and no
			/// application resource holds the key.
			/// </summary>
			private object FindResource(string key)
			{
				foreach (var parent in parentValues)
				{
					// Entries that are not visual elements, such as the DataTemplate, are skipped.
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
					{
						return value;
					}
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
				{
					return appValue;
				}
				return null;
			}
		}
	}
}
