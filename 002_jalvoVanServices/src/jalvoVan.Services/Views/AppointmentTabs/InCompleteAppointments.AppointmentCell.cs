/*
 * Builds, in code, the list cell for an incomplete appointment: a white rounded frame holding a
 * two-column grid with a coloured status column (status, time, date, icon) and a details column
 * (category, offer, duration, remarks). Every shown value is bound to the row's item, so one
 * control tree is built per cell and filled by whatever item the list assigns. ApplyShimmer adds a
 * fading skeleton placeholder, driven by the item's ShowShimmer, and FindStaticResource resolves
 * styles, colours and converters from the page first, then the application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using FFImageLoading.Forms;
using jalvoVan.Core.CustomRenderers;

namespace jalvoVan.Services.Views.AppointmentTabs
{
	public partial class InCompleteAppointments : ContentPage
	{
		/// <summary>
		/// Each call builds a brand-new control tree and cell, so no controls are shared between
		/// rows.
		/// </summary>
		internal object LoadDataTemplate ()
		{
			ExtendedViewCellCore cell = new ExtendedViewCellCore {
				SelectedBackgroundColor = (Color)FindStaticResource ("WhiteColor")
			};

			// Status column
			Label statusLabel = new Label {
				Style = (Style)FindStaticResource ("Font14_label_White"),
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			statusLabel.SetBinding (Label.TextProperty, new Binding ("AppointmentStatus"));

			Label timeLabel = new Label {
				Style = (Style)FindStaticResource ("Font20_label_White"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				YAlign = TextAlignment.Start,
				Margin = new Thickness (0, 8)
			};
			// Both this label and the date label bind AppointmentDate through the same
			// dateConverter; only the converterParameter ("Time" here, "DMY" below) differs, so
			// the converter alone decides each format.
			timeLabel.SetBinding (Label.TextProperty, new Binding ("AppointmentDate", converter: (IValueConverter)FindStaticResource ("dateConverter"), converterParameter: "Time"));
			// Visibility follows IsDailySchedule passed through the inverseBool resource converter
			// rather than the raw flag.
			timeLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsDailySchedule", converter: (IValueConverter)FindStaticResource ("inverseBool")));
			ApplyShimmer (timeLabel);

			// The -8 vertical margin offsets the time label's 8-unit margin, pulling the date up
			// under the time.
			Label dateLabel = new Label {
				Style = (Style)FindStaticResource ("Font14_label_White"),
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				YAlign = TextAlignment.Start,
				Margin = new Thickness (0, -8)
			};
			dateLabel.SetBinding (Label.TextProperty, new Binding ("AppointmentDate", converter: (IValueConverter)FindStaticResource ("dateConverter"), converterParameter: "DMY"));
			ApplyShimmer (dateLabel);

			CachedImage mainImageView = new CachedImage {
				WidthRequest = 64,
				HeightRequest = 64,
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness (0, 8, 0, 0)
			};
			mainImageView.SetBinding (CachedImage.SourceProperty, new Binding ("StatusIcon"));

			StackLayout shimmerMainLayout = new StackLayout {
				Padding = new Thickness (8, 16, 8, 16),
				Margin = new Thickness (0, -8, 0, -2),
				Spacing = 0,
				Children = {
					statusLabel,
					timeLabel,
					dateLabel,
					mainImageView
				}
			};
			// The column is set as an attached property now and takes effect when the layout is
			// added to the grid below.
			Grid.SetColumn (shimmerMainLayout, 0);
			// The column's fill comes from the item's StatusTextColor, behind labels that are
			// styled white.
			shimmerMainLayout.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("StatusTextColor"));
			ApplyShimmer (shimmerMainLayout);

			// Details column
			Label subLabel = new Label {
				Style = (Style)FindStaticResource ("Font14_label_DarkBlack_regulr")
			};
			subLabel.SetBinding (Label.TextProperty, new Binding ("ServiceCategoryName"));
			subLabel.SetBinding (Label.IsVisibleProperty, new Binding ("CategoryVisibility"));

			Label categoryView = new Label {
				Style = (Style)FindStaticResource ("Font16_label_DarkBlack_regulr"),
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness (0, 8)
			};
			categoryView.SetBinding (Label.TextProperty, new Binding ("OfferName"));
			ApplyShimmer (categoryView);

			Label subCategoryView = new Label {
				Style = (Style)FindStaticResource ("Font14_label_DarkBlack_regulr"),
				HorizontalTextAlignment = TextAlignment.Start,
				Margin = new Thickness (0, -8)
			};
			subCategoryView.SetBinding (Label.TextProperty, new Binding ("AppointmentDuration"));
			ApplyShimmer (subCategoryView);

			Label remarksTitleLabel = new Label {
				HorizontalOptions = LayoutOptions.StartAndExpand,
				TextColor = (Color)FindStaticResource ("GreyColor"),
				YAlign = TextAlignment.End,
				Margin = new Thickness (0, 16, 0, 0),
				Text = "Remarks: ",
				IsVisible = true,
				FontSize = Device.RuntimePlatform == Device.UWP ? 16 : 14
			};
			ApplyShimmer (remarksTitleLabel);

			Label remarksLabel = new Label {
				HorizontalOptions = LayoutOptions.StartAndExpand,
				TextColor = (Color)FindStaticResource ("DarkBlackColor"),
				YAlign = TextAlignment.End,
				Margin = new Thickness (0, 0),
				IsVisible = true,
				FontSize = Device.RuntimePlatform == Device.UWP ? 16 : 14
			};
			remarksLabel.SetBinding (Label.TextProperty, new Binding ("CancellationRemark"));

			StackLayout graphLayout = new StackLayout {
				Margin = new Thickness (0, -8, 0, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0,
				Padding = new Thickness (0, 16, 8, 16),
				Children = {
					subLabel,
					categoryView,
					subCategoryView,
					remarksTitleLabel,
					remarksLabel
				}
			};
			// The grid's columns are 0.5* and 1*, so this details column gets 1/(0.5+1), two
			// thirds of the width, and the status column one third.
			Grid.SetColumn (graphLayout, 1);

			// Child Layout
			Grid mainLayout = new Grid {
				Margin = new Thickness (0, 0, 0, 0),
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength (0.5, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Star },
				}
			};
			mainLayout.Children.Add (shimmerMainLayout);
			mainLayout.Children.Add (graphLayout);

			// MainLayout
			StackLayout contentLayout = new StackLayout {
				Padding = new Thickness (0, 8, 0, 0),
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = {
					mainLayout
				}
			};

			// Clipping to bounds keeps the coloured status column inside the frame's 4-unit
			// rounded corners.
			Frame mainFrame = new Frame {
				Margin = new Thickness (16, 8, 16, 8),
				Padding = new Thickness (0),
				CornerRadius = 4,
				HasShadow = false,
				BackgroundColor = (Color)FindStaticResource ("WhiteColor"),
				IsClippedToBounds = true,
				Content = contentLayout
			};

			cell.View = new ContentView {
				Content = mainFrame
			};
			return cell;
		}

		private void ApplyShimmer (View view)
		{
			// ShowShimmer toggles the skeleton on and off per item; the animation and placeholder
			// colour below are fixed for every cell.
			view.SetBinding (Skeleton.IsBusyProperty, new Binding ("ShowShimmer"));
			view.SetValue (Skeleton.AnimationProperty, new DefaultAnimation (AnimationTypes.Fade));
			view.SetValue (Skeleton.BackgroundColorProperty, Color.FromRgb (187, 187, 187));
		}

		private object FindStaticResource (string key)
		{
			// Page-level resources are checked first so the page can override a key; a null
			// Resources skips straight to the application lookup.
			if (Resources != null && Resources.TryGetValue (key, out object value))
				return value;
			// The dictionary indexer throws for a key found in neither place, so every key used
			// above must exist in one of them.
			return Application.Current.Resources [key];
		}
	}
}
