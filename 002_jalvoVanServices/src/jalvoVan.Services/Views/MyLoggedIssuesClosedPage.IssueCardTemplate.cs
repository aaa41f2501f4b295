/*
 * Builds, in code, the list-cell template for one closed issue: a ViewCell holding a bordered
 * frame with an optional photo, a description, and rows for status, request number, location,
 * report date and task, each bound by path to the item's properties. LoadDataTemplate assembles
 * the tree top-down and returns the cell. The static helpers apply shared sizing, styling and
 * skeleton-loading settings, while FindResource and SetUpCaption look up styles and converters by
 * key. Many visuals bind their Skeleton IsBusy to ShowShimmer, so one flag on the item switches
 * the card between its loading placeholder and its real content.
 */
namespace jalvoVan.Services.Views
{
	using global::System.Collections.Generic;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Internals;
	using global::Xamarin.Forms.Skeleton;
	using global::Xamarin.Forms.Skeleton.Animations;
	using global::jalvoVan.Core.CustomRenderers;
	using global::jalvoVan.Core.Resources;
	using SkeletonView = global::Xamarin.Forms.Skeleton.Skeleton;

	public partial class MyLoggedIssuesClosedPage : ContentPage
	{
		private sealed partial class IssueCardTemplate
		{
			/// <summary>
			/// Equal red, green and blue channels of about 187 out of 255 give an opaque light
			/// grey, used as the skeleton fill behind caption labels while loading.
			/// </summary>
			static readonly Color ShimmerColor = new Color(0.7333333492279053, 0.7333333492279053, 0.7333333492279053, 1);

			/// <summary>
			/// Each call builds a fresh, independent view tree, so the list can create one per row.
			/// Any missing resource key makes FindResource throw, and then the whole cell fails to
			/// build.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var issueFrame = new ExtendedFrame();
				var cell = new ViewCell();

				// A per-cell name scope lets the frame be found by the name IssueFrame inside this
				// cell, without clashing with other rows that register the same name.
				var nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);
				((INameScope)nameScope).RegisterName("IssueFrame", issueFrame);
				// StyleId is filled from the registered name only when nothing has set it already.
				if (issueFrame.StyleId == null)
					issueFrame.StyleId = "IssueFrame";

				issueFrame.HasShadow = false;
				issueFrame.BorderColor = (Color)FindResource("LightGreyColor");
				issueFrame.Margin = new Thickness(16, 8);
				// The frame's ClassId carries the row's IssueId, so code that is handed the frame
				// can tell which issue it shows.
				issueFrame.SetBinding(Element.ClassIdProperty, new Binding("IssueId"));
				issueFrame.Padding = new Thickness(0);
				issueFrame.CornerRadius = 4;
				issueFrame.IsClippedToBounds = true;
				// The frame gets its own skeleton animation and a white skeleton background, so
				// during loading the card reads as a white block behind the grey caption
				// placeholders.
				BindBusy(issueFrame);
				issueFrame.SetValue(SkeletonView.AnimationProperty, CreateFadeAnimation());
				issueFrame.SetValue(SkeletonView.BackgroundColorProperty, Color.White);

				var content = new StackLayout
				{
					Spacing = 0,
					Margin = new Thickness(0, 0, 0, 0),
					Padding = new Thickness(0, 0, 0, 8),
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				BindBusy(content);
				content.SetValue(SkeletonView.AnimationProperty, CreateFadeAnimation());

				// Issue photo
				var imageLayout = new StackLayout
				{
					Spacing = 0,
					Margin = new Thickness(0, 0, 0, 0),
					Padding = new Thickness(0),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				// The whole photo area shows or collapses according to the imageToBoolConverter
				// result for IssueImage; that converter comes from resources, so its rule lives
				// outside this template.
				imageLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IssueImage", converter: (IValueConverter)FindResource("imageToBoolConverter")));

				var imageGrid = new Grid
				{
					Margin = new Thickness(0, 0, 0, 0),
					Padding = new Thickness(0, 0, 0, 0),
					RowSpacing = 0,
					ColumnSpacing = 0
				};
				// Hidden while the skeleton is busy, so neither the photo nor the placeholder
				// shows during the shimmer.
				imageGrid.SetValue(SkeletonView.HideProperty, true);

				// Neither image sets a Grid row or column, so both sit in cell 0,0 and overlay
				// each other; the placeholder is added first and therefore draws beneath the bound
				// image.
				var placeholderImage = new Image
				{
					Source = "image_placeholder.png",
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HeightRequest = 150
				};
				// Placeholder visibility uses a different converter from the photo area,
				// stringToboolConverter, applied to the same IssueImage value.
				placeholderImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IssueImage", converter: (IValueConverter)FindResource("stringToboolConverter")));
				placeholderImage.Aspect = Aspect.AspectFill;
				placeholderImage.Margin = new Thickness(0);
				imageGrid.Children.Add(placeholderImage);

				var issueImage = new Image();
				issueImage.SetBinding(Image.SourceProperty, new Binding("IssueImage"));
				issueImage.HorizontalOptions = LayoutOptions.FillAndExpand;
				issueImage.VerticalOptions = LayoutOptions.FillAndExpand;
				// Height and minimum height both follow HeightRequestOfImage one-way, so the item
				// decides how tall the photo renders; the placeholder is instead fixed at 150.
				issueImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("HeightRequestOfImage", BindingMode.OneWay));
				issueImage.SetBinding(VisualElement.MinimumHeightRequestProperty, new Binding("HeightRequestOfImage", BindingMode.OneWay));
				issueImage.Aspect = Aspect.AspectFill;
				issueImage.Margin = new Thickness(0);
				imageGrid.Children.Add(issueImage);

				imageLayout.Children.Add(imageGrid);
				content.Children.Add(imageLayout);

				// Details
				var details = new StackLayout { Margin = new Thickness(8) };
				BindBusy(details);
				details.SetValue(SkeletonView.AnimationProperty, CreateFadeAnimation());
				// Flagged as a skeleton parent, as statusRow is below; locationRow and taskRow
				// carry no skeleton settings of their own.
				details.SetValue(SkeletonView.IsParentProperty, true);

				var descriptionLabel = new Label();
				descriptionLabel.SetBinding(Label.TextProperty, new Binding("IssueDescription", BindingMode.OneWay));
				descriptionLabel.HorizontalTextAlignment = TextAlignment.Start;
				descriptionLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				descriptionLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				// Style is a cast of the looked-up resource, so a resource stored under this key
				// with another type throws InvalidCastException here.
				descriptionLabel.Style = (Style)FindResource("Font16_label_DarkBlack_regulr");
				descriptionLabel.Margin = new Thickness(0, 4);
				ShimmerCaption(descriptionLabel);
				details.Children.Add(descriptionLabel);

				// Status and request number
				var statusRow = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(0)
				};
				BindBusy(statusRow);
				statusRow.SetValue(SkeletonView.AnimationProperty, CreateFadeAnimation());
				statusRow.SetValue(SkeletonView.IsParentProperty, true);

				var statusLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.StartAndExpand
				};

				var statusIcon = new Image();
				// The icon is derived from the status through statusToImageConverter, so the icon
				// and the label beside it both come from the same IssueStatus value.
				statusIcon.SetBinding(Image.SourceProperty, new Binding("IssueStatus", converter: (IValueConverter)FindResource("statusToImageConverter")));
				SetUpIcon(statusIcon);
				statusLayout.Children.Add(statusIcon);

				var statusTexts = CreateTextColumn();
				var statusCaption = new Label { Text = AppResources.StatusLabel };
				SetUpCaption(statusCaption, LayoutOptions.StartAndExpand, TextAlignment.Start);
				ShimmerCaption(statusCaption);
				statusTexts.Children.Add(statusCaption);

				var statusValue = new Label();
				statusValue.SetBinding(Label.TextProperty, new Binding("IssueStatus"));
				statusValue.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
				statusValue.HorizontalOptions = LayoutOptions.StartAndExpand;
				statusValue.HorizontalTextAlignment = TextAlignment.Start;
				statusValue.SetValue(SkeletonView.HideProperty, true);
				statusTexts.Children.Add(statusValue);

				statusLayout.Children.Add(statusTexts);
				statusRow.Children.Add(statusLayout);

				var requestLayout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Spacing = 0
				};

				var requestCaption = new Label { Text = AppResources.RequestID };
				SetUpCaption(requestCaption, LayoutOptions.EndAndExpand, TextAlignment.Start);
				ShimmerCaption(requestCaption);
				requestLayout.Children.Add(requestCaption);

				// The request number is built from two spans sharing one style: a literal hash,
				// then the bound RequestId. For example, RequestId 1024 displays as #1024.
				var requestValue = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
				HideWhileBusy(requestValue);
				var hashSpan = new Span { Style = (Style)FindResource("Font14_label_DarkBlack_regulr"), Text = "#" };
				var requestIdSpan = new Span { Style = (Style)FindResource("Font14_label_DarkBlack_regulr") };
				requestIdSpan.SetBinding(Span.TextProperty, new Binding("RequestId"));
				var requestText = new FormattedString();
				requestText.Spans.Add(hashSpan);
				requestText.Spans.Add(requestIdSpan);
				requestValue.FormattedText = requestText;
				requestLayout.Children.Add(requestValue);

				statusRow.Children.Add(requestLayout);
				details.Children.Add(statusRow);

				// Location and report date
				var locationRow = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(0)
				};

				var locationLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.StartAndExpand
				};

				var locationIcon = new Image { Source = "to_location_b.png" };
				SetUpIcon(locationIcon);
				locationLayout.Children.Add(locationIcon);

				var locationTexts = CreateTextColumn();
				var locationCaption = new Label { Text = AppResources.LocationLabel };
				SetUpCaption(locationCaption, LayoutOptions.StartAndExpand, TextAlignment.Start);
				ShimmerCaption(locationCaption);
				locationTexts.Children.Add(locationCaption);

				var locationValue = new Label();
				locationValue.SetBinding(Label.TextProperty, new Binding("ServiceLocation"));
				locationValue.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
				locationValue.HorizontalOptions = LayoutOptions.StartAndExpand;
				locationValue.HorizontalTextAlignment = TextAlignment.Start;
				HideWhileBusy(locationValue);
				locationTexts.Children.Add(locationValue);

				locationLayout.Children.Add(locationTexts);
				locationRow.Children.Add(locationLayout);

				var reportedLayout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Spacing = 0
				};

				var reportedCaption = new Label { Text = AppResources.ReportedOn };
				SetUpCaption(reportedCaption, LayoutOptions.EndAndExpand, TextAlignment.End);
				// Only Android and iOS pin the caption at 90 wide; the value under it is pinned at
				// 90 on every platform, which keeps the right-hand column a fixed width there.
				if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
				{
					reportedCaption.WidthRequest = 90;
					reportedCaption.MinimumWidthRequest = 90;
				}
				ShimmerCaption(reportedCaption);
				reportedLayout.Children.Add(reportedCaption);

				var reportedValue = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
				reportedValue.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
				reportedValue.SetBinding(Label.TextProperty, new Binding("CreatedDate"));
				reportedValue.HorizontalTextAlignment = TextAlignment.End;
				reportedValue.WidthRequest = 90;
				reportedValue.MinimumWidthRequest = 90;
				HideWhileBusy(reportedValue);
				reportedLayout.Children.Add(reportedValue);

				locationRow.Children.Add(reportedLayout);
				details.Children.Add(locationRow);

				// Task
				var taskRow = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(0)
				};

				var taskLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.StartAndExpand
				};

				// Same icon, caption and value layout as the location row, built with the same
				// helpers.
				var taskIcon = new Image { Source = "nd_issues_b.png" };
				SetUpIcon(taskIcon);
				taskLayout.Children.Add(taskIcon);

				var taskTexts = CreateTextColumn();
				var taskCaption = new Label { Text = AppResources.TaskName };
				SetUpCaption(taskCaption, LayoutOptions.StartAndExpand, TextAlignment.Start);
				ShimmerCaption(taskCaption);
				taskTexts.Children.Add(taskCaption);

				var taskValue = new Label();
				taskValue.SetBinding(Label.TextProperty, new Binding("TaskName"));
				taskValue.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
				taskValue.HorizontalOptions = LayoutOptions.StartAndExpand;
				taskValue.HorizontalTextAlignment = TextAlignment.Start;
				HideWhileBusy(taskValue);
				taskTexts.Children.Add(taskValue);

				taskLayout.Children.Add(taskTexts);
				taskRow.Children.Add(taskLayout);
				details.Children.Add(taskRow);

				content.Children.Add(details);
				issueFrame.Content = content;
				cell.View = issueFrame;
				// The cell is returned as object, with the ExtendedFrame as its root view and
				// content as the frame's only child.
				return cell;
			}

			/// <summary>
			/// Searches each entry of parentValues in sequence and takes the first VisualElement
			/// whose Resources contain the key, then falls back to the application's resources.
			/// Entries that are not VisualElements, or that have no Resources, are skipped. A key
			/// found nowhere throws KeyNotFoundException, with the key in the message.
			/// </summary>
			object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
					return appValue;
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}

			/// <summary>
			/// The fade animation is produced through the Skeleton markup extension's ProvideValue
			/// with no service provider, and a new extension is built on each call.
			/// </summary>
			static BaseAnimation CreateFadeAnimation()
			{
				var extension = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
				return ((global::Xamarin.Forms.Xaml.IMarkupExtension<BaseAnimation>)extension).ProvideValue(null);
			}

			/// <summary>
			/// Every skeleton-aware view binds IsBusy to the item's ShowShimmer, so toggling that
			/// one property switches them all together.
			/// </summary>
			static void BindBusy(BindableObject view)
			{
				view.SetBinding(SkeletonView.IsBusyProperty, new Binding("ShowShimmer"));
			}

			/// <summary>
			/// Binds IsBusy and also sets Hide, so the view is hidden while busy instead of being
			/// drawn as a placeholder block.
			/// </summary>
			static void HideWhileBusy(BindableObject view)
			{
				BindBusy(view);
				view.SetValue(SkeletonView.HideProperty, true);
			}

			/// <summary>
			/// Caption labels stay visible while busy and shimmer with a fade over the grey
			/// ShimmerColor background.
			/// </summary>
			static void ShimmerCaption(Label label)
			{
				BindBusy(label);
				label.SetValue(SkeletonView.AnimationProperty, CreateFadeAnimation());
				label.SetValue(SkeletonView.BackgroundColorProperty, ShimmerColor);
			}

			/// <summary>
			/// Fixes each icon at 20 by 20 in the top-left of its space and hides it during
			/// loading.
			/// </summary>
			static void SetUpIcon(Image icon)
			{
				icon.HorizontalOptions = LayoutOptions.Start;
				icon.VerticalOptions = LayoutOptions.Start;
				icon.HeightRequest = 20;
				icon.MinimumHeightRequest = 20;
				icon.WidthRequest = 20;
				icon.MinimumWidthRequest = 20;
				HideWhileBusy(icon);
			}

			/// <summary>
			/// Zero spacing keeps a caption and its value stacked tightly; Start and Center place
			/// the column beside its icon.
			/// </summary>
			static StackLayout CreateTextColumn()
			{
				return new StackLayout
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					Spacing = 0
				};
			}

			/// <summary>
			/// Unlike the other helpers, this is an instance method, because FindResource reads
			/// parentValues. All captions share the Font14_label_Grey style and differ only in
			/// placement and alignment.
			/// </summary>
			void SetUpCaption(Label label, LayoutOptions horizontalOptions, TextAlignment alignment)
			{
				label.Style = (Style)FindResource("Font14_label_Grey");
				label.HorizontalOptions = horizontalOptions;
				label.HorizontalTextAlignment = alignment;
			}
		}
	}
}
