/*
 * Builds, in code, the list cell for one open logged issue: a framed card with an optional photo
 * over a blurred copy of itself, rows for status and request id, location and reported date, and
 * task name, then edit and delete buttons. CreateIssueCell assembles the tree and hands the
 * repeated shapes to small static factories. Every binding path resolves against the cell's item,
 * except the two button commands, which bind through the element named "OpenListIssuePage". The
 * "ShowShimmer" binding drives the Skeleton attached properties, so while it is true the card
 * becomes a fading placeholder with values and icons hidden.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;
using AppResources = jalvoVan.Core.Resources.AppResources;

namespace jalvoVan.Services.Views
{
	public partial class MyLoggedIssuesOpenPage : ContentPage
	{
		/// <summary>
		/// Style keys shared by every caption and value label; each label looks its style up
		/// through FindResource when it is created.
		/// </summary>
		private const string CaptionStyleKey = "Font14_label_Grey";
		private const string ValueStyleKey = "Font14_label_DarkBlack_regulr";
		/// <summary>
		/// Placeholder fill that captions, the description and the edit button show while the
		/// item's ShowShimmer is true.
		/// </summary>
		private static readonly Color ShimmerColor = Color.FromHex("#BBBBBB");

		/// <summary>
		/// Returns a new ViewCell and a new view tree on each call, so no views are shared between
		/// cells. Every FindResource key used here must exist, or creation throws.
		/// </summary>
		private ViewCell CreateIssueCell()
		{
			var cell = new ViewCell();

			var issueFrame = new ExtendedFrame
			{
				StyleId = "IssueFrame",
				HasShadow = false,
				BorderColor = (Color)FindResource("LightGreyColor"),
				Margin = new Thickness(16, 8),
				Padding = new Thickness(0),
				CornerRadius = 4,
				IsClippedToBounds = true
			};
			// The frame's ClassId carries the issue's IssueId.
			issueFrame.SetBinding(Element.ClassIdProperty, "IssueId");
			BindShimmer(issueFrame);
			AnimateShimmer(issueFrame);
			issueFrame.SetValue(Skeleton.BackgroundColorProperty, Color.White);
			// Android and iOS get null, so only UWP sets an explicit background.
			// FindResource("WhiteColor") is still evaluated on every platform, so the key must
			// exist everywhere.
			SetPlatformValue(issueFrame, VisualElement.BackgroundColorProperty, null, null, FindResource("WhiteColor"));

			var contentStack = new StackLayout
			{
				Spacing = 0,
				Margin = new Thickness(0),
				Padding = new Thickness(0, 0, 0, 8),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			BindShimmer(contentStack);
			AnimateShimmer(contentStack);

			var imageSection = new StackLayout
			{
				Spacing = 0,
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			// The whole photo area collapses when imageToBoolConverter maps IssueImage to false.
			// The placeholder inside uses a different converter on the same value.
			imageSection.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("IssueImage", converter: (IValueConverter)FindResource("imageToBoolConverter")));

			var imageGrid = new Grid
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				RowSpacing = 0,
				ColumnSpacing = 0
			};

			var placeholderImage = new Image
			{
				Source = "image_placeholder.png",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 150,
				Aspect = Aspect.AspectFill,
				Margin = new Thickness(0)
			};
			placeholderImage.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("IssueImage", converter: (IValueConverter)FindResource("stringToboolConverter")));
			// A Grid with no row or column definitions puts every child in the same cell, so
			// children added later draw over earlier ones. The placeholder therefore sits beneath
			// the photo grid.
			imageGrid.Children.Add(placeholderImage);

			var issueImageGrid = new Grid { Margin = new Thickness(0) };
			// Both the height and the minimum height follow the item's HeightRequestOfImage, in
			// TwoWay mode.
			issueImageGrid.SetBinding(VisualElement.HeightRequestProperty, new Binding("HeightRequestOfImage", BindingMode.TwoWay));
			issueImageGrid.SetBinding(VisualElement.MinimumHeightRequestProperty, new Binding("HeightRequestOfImage", BindingMode.TwoWay));
			// Hides the real photo while the shimmer is running.
			issueImageGrid.SetValue(Skeleton.HideProperty, true);

			var blurredImage = new CachedImage
			{
				Aspect = Aspect.AspectFill,
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill
			};
			blurredImage.SetBinding(CachedImage.SourceProperty, "IssueImage");
			blurredImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("HeightRequestOfImage", BindingMode.TwoWay));
			// The blurred copy of IssueImage (radius 20) fills the grid behind the sharp copy
			// added next, which is requested at 150 high.
			blurredImage.Transformations.Add(new BlurredTransformation { Radius = 20 });
			issueImageGrid.Children.Add(blurredImage);

			var issueImage = new CachedImage
			{
				HeightRequest = 150,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			issueImage.SetBinding(CachedImage.SourceProperty, "IssueImage");
			issueImageGrid.Children.Add(issueImage);

			imageGrid.Children.Add(issueImageGrid);
			imageSection.Children.Add(imageGrid);
			contentStack.Children.Add(imageSection);

			var detailsStack = new StackLayout { Margin = new Thickness(8) };
			BindShimmer(detailsStack);
			AnimateShimmer(detailsStack);
			// Marks the details stack as a Skeleton parent, so its children take part in the
			// placeholder state.
			detailsStack.SetValue(Skeleton.IsParentProperty, true);

			var descriptionLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Style = (Style)FindResource("Font16_label_DarkBlack_regulr"),
				Margin = new Thickness(0, 4)
			};
			descriptionLabel.SetBinding(Label.TextProperty, new Binding("IssueDescription", BindingMode.TwoWay));
			BindShimmer(descriptionLabel);
			AnimateShimmer(descriptionLabel);
			descriptionLabel.SetValue(Skeleton.BackgroundColorProperty, ShimmerColor);
			detailsStack.Children.Add(descriptionLabel);

			// The status row shows an icon from statusToImageConverter, a caption and the status
			// text on the left, with the request id column pushed to the right.
			var statusRow = CreateDetailRow();
			BindShimmer(statusRow);
			AnimateShimmer(statusRow);
			statusRow.SetValue(Skeleton.IsParentProperty, true);

			var statusIcon = CreateIcon();
			statusIcon.SetBinding(Image.SourceProperty,
				new Binding("IssueStatus", converter: (IValueConverter)FindResource("statusToImageConverter")));
			var statusCaption = CreateCaptionLabel(AppResources.StatusLabel, LayoutOptions.StartAndExpand, TextAlignment.Start);
			var statusValue = CreateValueLabel("IssueStatus", LayoutOptions.StartAndExpand, TextAlignment.Start);
			statusRow.Children.Add(CreateDetailBlock(statusIcon, statusCaption, statusValue));

			var requestColumn = CreateSideColumn();
			requestColumn.Children.Add(CreateCaptionLabel(AppResources.RequestID, LayoutOptions.EndAndExpand, TextAlignment.Start));
			var requestIdLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
			requestIdLabel.SetValue(Skeleton.HideProperty, true);
			// The literal "#" span comes before the bound RequestId span; a RequestId of 42
			// renders as "#42". The label is hidden while busy.
			var requestIdText = new FormattedString();
			requestIdText.Spans.Add(new Span { Style = (Style)FindResource(ValueStyleKey), Text = "#" });
			var requestIdSpan = new Span { Style = (Style)FindResource(ValueStyleKey) };
			requestIdSpan.SetBinding(Span.TextProperty, "RequestId");
			requestIdText.Spans.Add(requestIdSpan);
			requestIdLabel.FormattedText = requestIdText;
			requestColumn.Children.Add(requestIdLabel);
			statusRow.Children.Add(requestColumn);
			detailsStack.Children.Add(statusRow);

			var locationRow = CreateDetailRow();
			var locationIcon = CreateIcon();
			locationIcon.Source = "to_location_b.png";
			var locationCaption = CreateCaptionLabel(AppResources.LocationLabel, LayoutOptions.StartAndExpand, TextAlignment.Start);
			var locationValue = CreateValueLabel("ServiceLocation", LayoutOptions.StartAndExpand, TextAlignment.Start);
			locationRow.Children.Add(CreateDetailBlock(locationIcon, locationCaption, locationValue));

			var reportedColumn = CreateSideColumn();
			var reportedOnLabel = CreateCaptionLabel(AppResources.ReportedOn, LayoutOptions.EndAndExpand, TextAlignment.End);
			// The "reported on" caption and the date below it get the same width (90 on Android
			// and iOS, 120 on UWP) so the column lines up. Other platforms leave the width unset.
			SetPlatformValue(reportedOnLabel, VisualElement.WidthRequestProperty, 90d, 90d, 120d);
			SetPlatformValue(reportedOnLabel, VisualElement.MinimumWidthRequestProperty, 90d, 90d, 120d);
			reportedColumn.Children.Add(reportedOnLabel);
			var createdDateLabel = CreateValueLabel("CreatedDate", LayoutOptions.EndAndExpand, TextAlignment.End);
			SetPlatformValue(createdDateLabel, VisualElement.WidthRequestProperty, 90d, 90d, 120d);
			SetPlatformValue(createdDateLabel, VisualElement.MinimumWidthRequestProperty, 90d, 90d, 120d);
			reportedColumn.Children.Add(createdDateLabel);
			locationRow.Children.Add(reportedColumn);
			detailsStack.Children.Add(locationRow);

			var taskRow = CreateDetailRow();
			var taskIcon = CreateIcon();
			taskIcon.Source = "nd_issues_b.png";
			var taskCaption = CreateCaptionLabel(AppResources.TaskName, LayoutOptions.StartAndExpand, TextAlignment.Start);
			var taskNameLabel = CreateValueLabel("TaskName", LayoutOptions.StartAndExpand, TextAlignment.Start);
			// This value label also gets the ShowShimmer binding, which other value labels created
			// by CreateValueLabel do not.
			BindShimmer(taskNameLabel);
			taskRow.Children.Add(CreateDetailBlock(taskIcon, taskCaption, taskNameLabel));
			detailsStack.Children.Add(taskRow);

			var editStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				Margin = new Thickness(0, 8, 0, 0),
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			var editButton = new Button
			{
				StyleId = "EditBtn",
				Image = "edit_group.png",
				Margin = new Thickness(0),
				BackgroundColor = Color.FromHex("#2AACE2")
			};
			editButton.SetBinding(Element.ClassIdProperty, "IssueId");
			// The command is taken from the BindingContext of the element named
			// "OpenListIssuePage", not from the item. The handler receives the button itself,
			// whose ClassId carries the IssueId.
			editButton.SetBinding(Button.CommandProperty,
				new Binding("BindingContext.OnEditFormCommand", source: FindByName("OpenListIssuePage")));
			editButton.CommandParameter = editButton;
			BindShimmer(editButton);
			AnimateShimmer(editButton);
			editButton.SetValue(Skeleton.BackgroundColorProperty, ShimmerColor);
			SetPlatformValue(editButton, VisualElement.HeightRequestProperty, 32d, 32d, 36d);
			SetPlatformValue(editButton, VisualElement.WidthRequestProperty, 32d, 32d, 36d);
			// Android and iOS get a corner radius of 2 and UWP gets 4; these are integer literals,
			// unlike the double sizes.
			SetPlatformValue(editButton, Button.CornerRadiusProperty, 2, 2, 4);
			editStack.Children.Add(editButton);
			// Wired like the edit button (IssueId in ClassId, button as parameter) but with
			// OnDeleteIssueCommand and no shimmer bindings or corner radius.
			var deleteButton = new Button { StyleId = "DeleteBtn", Image = "delete_group.png", Margin = new Thickness(0, 8, 0, 0), BackgroundColor = Color.FromHex("#2AACE2") };
			deleteButton.SetBinding(Element.ClassIdProperty, "IssueId");
			deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OnDeleteIssueCommand", source: FindByName("OpenListIssuePage")));
			deleteButton.CommandParameter = deleteButton;
			SetPlatformValue(deleteButton, VisualElement.HeightRequestProperty, 32d, 32d, 36d);
			SetPlatformValue(deleteButton, VisualElement.WidthRequestProperty, 32d, 32d, 36d);
			editStack.Children.Add(deleteButton);
			detailsStack.Children.Add(editStack);

			contentStack.Children.Add(detailsStack);
			issueFrame.Content = contentStack;
			cell.View = issueFrame;
			return cell;
		}

		/// <summary>
		/// A horizontal row filling the width. Callers add a detail block on the left and, in some
		/// rows, a side column after it.
		/// </summary>
		private static StackLayout CreateDetailRow()
		{
			return new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(0)
			};
		}

		/// <summary>
		/// EndAndExpand pushes the column to the right end of its row, and its children stack with
		/// no gap.
		/// </summary>
		private static StackLayout CreateSideColumn()
		{
			return new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Spacing = 0
			};
		}

		/// <summary>
		/// Places the icon to the left of the caption, with the value stacked below the caption.
		/// </summary>
		private static StackLayout CreateDetailBlock(Image icon, Label caption, Label value)
		{
			var texts = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Spacing = 0
			};
			texts.Children.Add(caption);
			texts.Children.Add(value);

			var block = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			block.Children.Add(icon);
			block.Children.Add(texts);
			return block;
		}

		/// <summary>
		/// A 20×20 icon (also set as the minimum size), top-left aligned, hidden while the shimmer
		/// runs. Callers set its Source or bind it afterwards.
		/// </summary>
		private static Image CreateIcon()
		{
			var icon = new Image
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 20,
				MinimumHeightRequest = 20,
				WidthRequest = 20,
				MinimumWidthRequest = 20
			};
			BindShimmer(icon);
			icon.SetValue(Skeleton.HideProperty, true);
			return icon;
		}

		/// <summary>
		/// Captions hold fixed text, so they stay visible while busy as grey fading blocks standing
		/// in for content.
		/// </summary>
		private Label CreateCaptionLabel(string text, LayoutOptions horizontalOptions, TextAlignment alignment)
		{
			var label = new Label
			{
				Text = text,
				Style = (Style)FindResource(CaptionStyleKey),
				HorizontalOptions = horizontalOptions,
				HorizontalTextAlignment = alignment
			};
			BindShimmer(label);
			AnimateShimmer(label);
			label.SetValue(Skeleton.BackgroundColorProperty, ShimmerColor);
			return label;
		}

		/// <summary>
		/// The label's text is bound to the given item path, and the label is hidden while busy
		/// instead of being drawn as a placeholder.
		/// </summary>
		private Label CreateValueLabel(string path, LayoutOptions horizontalOptions, TextAlignment alignment)
		{
			var label = new Label
			{
				Style = (Style)FindResource(ValueStyleKey),
				HorizontalOptions = horizontalOptions,
				HorizontalTextAlignment = alignment
			};
			label.SetBinding(Label.TextProperty, path);
			label.SetValue(Skeleton.HideProperty, true);
			return label;
		}

		/// <summary>
		/// Skeleton.IsBusy follows the item's ShowShimmer property through the view's current
		/// binding context.
		/// </summary>
		private static void BindShimmer(BindableObject view)
		{
			view.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
		}

		/// <summary>
		/// Builds a Fade animation through the markup extension's ProvideValue with no service
		/// provider, creating a separate animation instance for each view.
		/// </summary>
		private static void AnimateShimmer(BindableObject view)
		{
			var animation = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
			view.SetValue(Skeleton.AnimationProperty, ((IMarkupExtension<BaseAnimation>)animation).ProvideValue(null));
		}

		/// <summary>
		/// Picks the argument that matches Device.RuntimePlatform. On any other platform, or when
		/// the chosen argument is null, the property is left unchanged. For example, passing (null,
		/// null, white) sets a value only on UWP.
		/// </summary>
		private static void SetPlatformValue(BindableObject target, BindableProperty property, object android, object iOS, object uwp)
		{
			object value = null;
			switch (Device.RuntimePlatform)
			{
				case Device.Android:
					value = android;
					break;
				case Device.iOS:
					value = iOS;
					break;
				case Device.UWP:
					value = uwp;
					break;
			}
			if (value != null)
				target.SetValue(property, value);
		}

		/// <summary>
		/// Looks in the page's resources first, then the application's, so a page key hides an
		/// application key with the same name. If neither has the key, this throws
		/// KeyNotFoundException instead of returning null.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
