/*
 * Builds, in code, the row template for the groups list: a ViewCell holding a flat card with a
 * circular group image, a bold name, a members line and a selection box. Each part binds to the
 * row item's GroupImage, GroupName, AllMembersString, RemainingMemberCount and IsFrameSelected,
 * and to its ShowShimmer flag, which turns on a skeleton fade animation while data loads. Taps
 * reach commands on the BindingContext of myGroupss: the whole card goes to TapCommand and the
 * selection box goes to GroupSelectedCommand, and both pass the row item. Styles and colours come
 * from FindResource, and the selection visuals differ between UWP and other platforms.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using jalvoVan.Core.Effects;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyGroupsPage : ContentPage
	{
		/// <summary>
		/// Grey placeholder background that text and image views show while ShowShimmer is true.
		/// </summary>
		private static readonly Color ShimmerColor = Color.FromHex("#BBBBBB");

		private object LoadDataTemplate()
		{
			// Checked once per template build; it decides the selection box size (24 versus 32)
			// and which selection visuals are visible.
			bool isUwp = Device.RuntimePlatform == Device.UWP;

			var card = new Frame
			{
				Margin = new Thickness(16, 8, 16, 8),
				Padding = new Thickness(12),
				CornerRadius = 4,
				HasShadow = false
			};
			ApplyShimmer(card);
			// The card stays white in skeleton mode, so only its children appear as grey
			// placeholder blocks.
			card.SetValue(Skeleton.BackgroundColorProperty, Color.White);

			var content = new Grid
			{
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			// "." passes the row item itself as the parameter. The command is bound through
			// myGroupss's BindingContext, because the row item's own context is the item, not the
			// page model.
			content.SetBinding(GestureEffect.CommandParameterProperty, ".");
			content.SetBinding(GestureEffect.TapCommandProperty, new Binding("BindingContext.TapCommand", BindingMode.TwoWay, source: myGroupss));
			ApplyShimmer(content);
			content.SetValue(Skeleton.IsParentProperty, true);
			content.Effects.Add(new GestureEffect());
			// Three auto rows hold the header, the members line and the selection box. The auto
			// column sizes to the image, and the star column takes the remaining width for the
			// name.
			content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var groupImage = new CircleImage
			{
				HeightRequest = 50,
				WidthRequest = 50,
				Aspect = Aspect.Fill
			};
			groupImage.SetBinding(Image.SourceProperty, "GroupImage");
			Grid.SetRow(groupImage, 0);
			Grid.SetColumn(groupImage, 0);
			ApplyShimmer(groupImage);
			groupImage.SetValue(Skeleton.BackgroundColorProperty, ShimmerColor);
			content.Children.Add(groupImage);

			var groupName = new Label
			{
				Style = (Style)FindResource("Font16_label_DarkBlack_regulr"),
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(12, 0, 0, 0),
				VerticalOptions = LayoutOptions.Center
			};
			groupName.SetBinding(Label.TextProperty, "GroupName");
			Grid.SetRow(groupName, 0);
			Grid.SetColumn(groupName, 1);
			ApplyShimmer(groupName);
			groupName.SetValue(Skeleton.BackgroundColorProperty, ShimmerColor);
			content.Children.Add(groupName);

			var members = new Grid();
			Grid.SetRow(members, 1);
			Grid.SetColumn(members, 0);
			// Spans both columns so the members text can use the full card width instead of being
			// confined under the image.
			Grid.SetColumnSpan(members, 2);
			members.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
			members.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			members.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			members.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var membersCaption = new Label
			{
				Text = AppResources.MembersText,
				HorizontalOptions = LayoutOptions.Start,
				Style = (Style)FindResource("Font14_label_Grey")
			};
			Grid.SetRow(membersCaption, 0);
			Grid.SetColumn(membersCaption, 0);
			ApplyShimmer(membersCaption);
			membersCaption.SetValue(Skeleton.BackgroundColorProperty, ShimmerColor);
			members.Children.Add(membersCaption);

			var allMembers = new Label
			{
				Style = (Style)FindResource("Font14_label_DarkBlack_regulr"),
				LineBreakMode = LineBreakMode.TailTruncation,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			// TailTruncation together with the star column keeps a long member list on one line,
			// so the count label in the auto column stays visible.
			allMembers.SetBinding(Label.TextProperty, "AllMembersString");
			Grid.SetRow(allMembers, 0);
			Grid.SetColumn(allMembers, 1);
			ApplyShimmer(allMembers);
			allMembers.SetValue(Skeleton.BackgroundColorProperty, ShimmerColor);
			members.Children.Add(allMembers);

			var remainingMembers = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				Style = (Style)FindResource("Font14_label_Grey")
			};
			remainingMembers.SetBinding(Label.TextProperty, "RemainingMemberCount");
			Grid.SetRow(remainingMembers, 0);
			Grid.SetColumn(remainingMembers, 2);
			ApplyShimmer(remainingMembers);
			// Set to hide while busy instead of showing a grey block; this label has no skeleton
			// background colour.
			remainingMembers.SetValue(Skeleton.HideProperty, true);
			members.Children.Add(remainingMembers);

			content.Children.Add(members);

			var selection = new Grid
			{
				WidthRequest = isUwp ? 24 : 32,
				HeightRequest = isUwp ? 24 : 32,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetRow(selection, 2);
			Grid.SetColumn(selection, 0);
			Grid.SetColumnSpan(selection, 2);
			ApplyShimmer(selection);
			selection.SetValue(Skeleton.HideProperty, true);

			var selectTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			selectTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GroupSelectedCommand", BindingMode.TwoWay, source: myGroupss));
			selectTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
			selection.GestureRecognizers.Add(selectTap);

			BoxView selectionBorder;
			// On UWP the selection box is a grey square with a white inset (Margin 2) on top of
			// it, which leaves a 2-unit grey border. The grey square is bound through boolInverse,
			// so the border shows only while the item is unselected.
			if (isUwp)
			{
				selectionBorder = new BoxView
				{
					Color = (Color)FindResource("GreyColor"),
					HeightRequest = 24,
					WidthRequest = 24,
					VerticalOptions = LayoutOptions.Fill,
					HorizontalOptions = LayoutOptions.Fill
				};
				selectionBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFrameSelected", converter: (IValueConverter)FindResource("boolInverse")));
			}
			else
			{
				// Elsewhere invisible boxes are added, so the selection grid has the same children
				// on every platform.
				selectionBorder = new BoxView { IsVisible = false };
			}
			selection.Children.Add(selectionBorder);

			BoxView selectionFill = isUwp
				? new BoxView
				{
					Margin = new Thickness(2),
					Color = Color.White,
					VerticalOptions = LayoutOptions.Fill,
					HorizontalOptions = LayoutOptions.Fill,
					IsVisible = true
				}
				: new BoxView { IsVisible = false };
			selection.Children.Add(selectionFill);

			// The checkbox outline used off UWP: a 16x16 disabled button with a 2-unit grey border
			// and a transparent fill.
			var checkBox = new Button
			{
				IsEnabled = false,
				BorderColor = (Color)FindResource("GreyColor"),
				HeightRequest = 16,
				WidthRequest = 16,
				MinimumHeightRequest = 16,
				MinimumWidthRequest = 16,
				CornerRadius = 2,
				Padding = new Thickness(0),
				BorderWidth = 2,
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				IsVisible = !isUwp
			};
			selection.Children.Add(checkBox);

			Image checkMark;
			// On UWP the tick fills the whole 24 box; elsewhere it matches the 16x16 outline. It
			// is added last, so it draws over the other children when IsFrameSelected is true.
			if (isUwp)
			{
				checkMark = new Image
				{
					Source = "Checkbox_check.png",
					HeightRequest = 24,
					WidthRequest = 24,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
			}
			else
			{
				checkMark = new Image
				{
					Source = "Checkbox_check.png",
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					HeightRequest = 16,
					WidthRequest = 16,
					MinimumHeightRequest = 16,
					MinimumWidthRequest = 16,
					Aspect = Aspect.AspectFill
				};
			}
			checkMark.SetBinding(VisualElement.IsVisibleProperty, "IsFrameSelected");
			selection.Children.Add(checkMark);

			content.Children.Add(selection);

			card.Content = content;
			return new ViewCell { View = card };
		}

		private static void ApplyShimmer(BindableObject view)
		{
			// Each view binds to ShowShimmer on its own inherited binding context, which is the
			// row item.
			view.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
			// A new animation is created for every view, so no two views share one instance.
			view.SetValue(Skeleton.AnimationProperty, CreateFadeAnimation());
		}

		private static BaseAnimation CreateFadeAnimation()
		{
			// Uses the XAML markup extension directly from code and passes a null service provider
			// to ProvideValue.
			return ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
		}

		private object FindResource(string key)
		{
			// The page dictionary is checked first. If the key is not there, the application
			// dictionary indexer is used, and it throws when the key is missing there too.
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return value;
			}
			return Application.Current.Resources[key];
		}
	}
}
