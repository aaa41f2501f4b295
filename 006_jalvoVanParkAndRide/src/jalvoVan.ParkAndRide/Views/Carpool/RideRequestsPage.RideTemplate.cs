/*
 * Builds, in code, the list cell for one ride request: a shadowed frame holding a title,
 * leave-home and leave-office times, the carpool location, pickup days, and delete and edit
 * buttons. Each view binds to properties of the row's item. Most views also bind the Skeleton busy
 * flag to ShowShimmer, so while it is true the labels show a fading grey placeholder and the
 * location name, days and buttons are hidden. Styles, colors and converters are found by key
 * through Resource, which searches parentValues and then the application resources. The buttons
 * reach RideListView through FindByName, so their commands come from the list's binding context
 * rather than the row's.
 */
using System.Collections.Generic;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool {
	public partial class RideRequestsPage : ContentPage {
		private sealed partial class RideItemTemplate {
			/// <summary>
			/// Placeholder color drawn over each shimmering label while ShowShimmer is true.
			/// </summary>
			static readonly Color ShimmerColor = Color.FromHex("#BBBBBB");
			static readonly Color ButtonColor = Color.FromHex("#2AACE2");

			/// <summary>
			/// Creates a fresh view tree on every call, so cells share no views; only the two
			/// static colors are shared. Each Resource call throws KeyNotFoundException for an
			/// unknown key, which aborts the whole cell.
			/// </summary>
			internal object LoadDataTemplate() {
				var cell = new ExtendedViewCellCore();
				cell.SelectedBackgroundColor = (Color)Resource("WhiteColor");

				var frame = new Frame();
				frame.StyleId = "Item";
				frame.Margin = new Thickness(16d, 8d, 16d, 8d);
				frame.Padding = new Thickness(8d);
				frame.CornerRadius = 5f;
				frame.HasShadow = true;
				// The frame is the skeleton parent and takes its own busy flag from ShowShimmer,
				// with a white skeleton background, while the labels inside use the grey
				// ShimmerColor.
				frame.SetValue(Skeleton.IsParentProperty, true);
				frame.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
				frame.SetValue(Skeleton.AnimationProperty, FadeAnimation());
				frame.SetValue(Skeleton.BackgroundColorProperty, Color.White);
				// Only UWP sets the frame background from WhiteColor; other platforms keep the
				// Frame default.
				if (Device.RuntimePlatform == Device.UWP) {
					frame.BackgroundColor = (Color)Resource("WhiteColor");
				}

				var content = new StackLayout { Spacing = 0d };

				var header = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.StartAndExpand
				};
				var titleLabel = new Label();
				titleLabel.SetBinding(Label.TextProperty, "Title");
				titleLabel.Style = (Style)Resource("Font24_label_DarkBlack");
				titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				AddShimmer(titleLabel);
				header.Children.Add(titleLabel);
				content.Children.Add(header);

				// Two equal star columns; row 0 is auto-sized and stays empty, and both time
				// stacks sit in row 1.
				var timesGrid = new Grid { Margin = new Thickness(0d, 8d, 0d, 0d) };
				timesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				timesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				timesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				timesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var homeStack = new StackLayout { Orientation = StackOrientation.Vertical };
				Grid.SetRow(homeStack, 1);
				Grid.SetColumn(homeStack, 0);
				// Visibility follows FromHomeCommuteTime as mapped by the stringToBoolConverter
				// resource.
				homeStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("FromHomeCommuteTime", converter: (IValueConverter)Resource("stringToBoolConverter")));

				var leaveHomeLabel = new Label { Text = AppResources.LeaveHomeby };
				leaveHomeLabel.Style = (Style)Resource("Font14_label_Grey");
				AlignStart(leaveHomeLabel);
				AddShimmer(leaveHomeLabel);
				homeStack.Children.Add(leaveHomeLabel);

				var homeTimeLabel = new Label();
				homeTimeLabel.SetBinding(Label.TextProperty, "FromHomeCommuteTimeUIDisplay");
				homeTimeLabel.Style = (Style)Resource("Font14_label_Grey");
				homeTimeLabel.TextColor = (Color)Resource("DarkBlackColor");
				AlignStart(homeTimeLabel);
				AddShimmer(homeTimeLabel);
				homeStack.Children.Add(homeTimeLabel);
				timesGrid.Children.Add(homeStack);

				var officeStack = new StackLayout { Orientation = StackOrientation.Vertical };
				Grid.SetRow(officeStack, 1);
				// The office stack gets no fixed column. Its column comes from FromHomeCommuteTime
				// through homeAndOfficeAlignmentConverter, so the home value decides where the
				// office times appear; without a value it stays in column 0.
				officeStack.SetBinding(Grid.ColumnProperty, new Binding("FromHomeCommuteTime", converter: (IValueConverter)Resource("homeAndOfficeAlignmentConverter")));
				officeStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("FromOfficeCommuteTime", converter: (IValueConverter)Resource("stringToBoolConverter")));

				var leaveOfficeLabel = new Label();
				leaveOfficeLabel.Style = (Style)Resource("Font14_label_Grey");
				AlignStart(leaveOfficeLabel);
				AddShimmer(leaveOfficeLabel);
				// Three spans let only the office name be bound; "Leave " and " Office by" are
				// fixed English text, not taken from AppResources.
				var leaveOfficeText = new FormattedString();
				leaveOfficeText.Spans.Add(new Span { Text = "Leave " });
				var officeNameSpan = new Span();
				officeNameSpan.SetBinding(Span.TextProperty, "OfficeLocationName");
				leaveOfficeText.Spans.Add(officeNameSpan);
				leaveOfficeText.Spans.Add(new Span { Text = " Office by" });
				leaveOfficeLabel.FormattedText = leaveOfficeText;
				officeStack.Children.Add(leaveOfficeLabel);

				var officeTimeLabel = new Label();
				officeTimeLabel.SetBinding(Label.TextProperty, "FromOfficeCommuteTimeUIDisplay");
				officeTimeLabel.Style = (Style)Resource("Font14_label_Grey");
				officeTimeLabel.TextColor = (Color)Resource("DarkBlackColor");
				AlignStart(officeTimeLabel);
				AddShimmer(officeTimeLabel);
				officeStack.Children.Add(officeTimeLabel);
				timesGrid.Children.Add(officeStack);
				content.Children.Add(timesGrid);

				// No column definitions, so the grid has one column: the location sits in row 0
				// and the pickup days in row 1.
				var locationGrid = new Grid { Margin = new Thickness(0d, 8d, 0d, 0d) };
				locationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				locationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

				var locationStack = new StackLayout { Orientation = StackOrientation.Vertical };
				Grid.SetRow(locationStack, 0);

				var locationCaption = new Label { Text = AppResources.CarpoolLocation };
				locationCaption.Style = (Style)Resource("Font14_label_Grey");
				AlignStart(locationCaption);
				AddShimmer(locationCaption);
				locationStack.Children.Add(locationCaption);

				var locationLabel = new Label();
				locationLabel.SetBinding(Label.TextProperty, "HomeLocationName");
				locationLabel.Style = (Style)Resource("Font14_label_Grey");
				locationLabel.TextColor = (Color)Resource("DarkBlackColor");
				AlignStart(locationLabel);
				// The location name is hidden while busy, while its caption above it shimmers.
				HideWhileBusy(locationLabel);
				locationStack.Children.Add(locationLabel);
				locationGrid.Children.Add(locationStack);

				var daysStack = new StackLayout { Orientation = StackOrientation.Vertical };
				Grid.SetRow(daysStack, 1);

				var daysCaption = new Label { Text = AppResources.PickupDays };
				daysCaption.Style = (Style)Resource("Font14_label_Grey");
				AlignStart(daysCaption);
				// Unlike the location caption, the days caption is hidden rather than shimmered
				// while busy.
				HideWhileBusy(daysCaption);
				daysStack.Children.Add(daysCaption);

				var daysLabel = new Label();
				daysLabel.SetBinding(Label.TextProperty, "PickupDays");
				daysLabel.Style = (Style)Resource("Font14_label_Grey");
				daysLabel.TextColor = (Color)Resource("DarkBlackColor");
				AlignStart(daysLabel);
				HideWhileBusy(daysLabel);
				daysStack.Children.Add(daysLabel);
				locationGrid.Children.Add(daysStack);
				content.Children.Add(locationGrid);

				var buttons = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness(0d, 16d, 5d, 16d)
				};
				HideWhileBusy(buttons);

				// Looked up once and shared by both buttons; FindByName returns null when no
				// parent element has this name.
				object rideList = FindByName("RideListView");

				var deleteButton = CreateActionButton("delete_group.png", new Thickness(0d, 0d, 0d, 0d), rideList, frame, "OnRideDeleteCommand");
				buttons.Children.Add(deleteButton);

				var editButton = CreateActionButton("edit_group.png", new Thickness(8d, 0d, 0d, 0d), rideList, frame, "OnRideEditCommand");
				buttons.Children.Add(editButton);
				content.Children.Add(buttons);

				frame.Content = content;
				cell.View = frame;
				return cell;
			}

			/// <summary>
			/// The button's BindingContext is bound to RideListView's BindingContext, so
			/// commandPath resolves on the list's context, not on the row item. CommandParameter is
			/// bound to the frame's BindingContext, so the command receives the row's item. For
			/// example, tapping delete runs OnRideDeleteCommand with that row's ride.
			/// </summary>
			static Button CreateActionButton(string image, Thickness margin, object rideList, Frame item, string commandPath) {
				var button = new Button();
				button.SetValue(Button.ImageProperty, (FileImageSource)image);
				button.Margin = margin;
				button.BackgroundColor = ButtonColor;
				button.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: rideList));
				button.SetBinding(Button.CommandProperty, commandPath);
				button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: item));
				// UWP gets a 36 by 36 button with corner radius 4; other platforms get 32 by 32
				// with radius 2.
				bool isUwp = Device.RuntimePlatform == Device.UWP;
				button.HeightRequest = isUwp ? 36d : 32d;
				button.WidthRequest = isUwp ? 36d : 32d;
				button.CornerRadius = isUwp ? 4 : 2;
				return button;
			}

			static void AlignStart(Label label) {
				label.HorizontalTextAlignment = TextAlignment.Start;
				label.VerticalTextAlignment = TextAlignment.Start;
			}

			/// <summary>
			/// Each call builds its own fade animation through FadeAnimation, so no animation
			/// instance is shared between views.
			/// </summary>
			static void AddShimmer(View view) {
				view.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
				view.SetValue(Skeleton.AnimationProperty, FadeAnimation());
				view.SetValue(Skeleton.BackgroundColorProperty, ShimmerColor);
			}

			/// <summary>
			/// With Hide set, the view disappears while ShowShimmer is true instead of being drawn
			/// as a grey placeholder.
			/// </summary>
			static void HideWhileBusy(View view) {
				view.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
				view.SetValue(Skeleton.HideProperty, true);
			}

			/// <summary>
			/// Uses the Skeleton markup extension from code: it is cast to
			/// IMarkupExtension&lt;BaseAnimation&gt; to call the typed ProvideValue, and it gets a
			/// null service provider.
			/// </summary>
			static BaseAnimation FadeAnimation() {
				var extension = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
				return ((IMarkupExtension<BaseAnimation>)extension).ProvideValue(null);
			}

			/// <summary>
			/// The first VisualElement in parentValues whose Resources contain the key wins, and
			/// entries of other types are skipped. After that it falls back to Application.Current,
			/// and only then throws with the key as the message.
			/// </summary>
			object Resource(string key) {
				foreach (object value in parentValues) {
					if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object found)) {
						return found;
					}
				}
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue)) {
					return appValue;
				}
				throw new KeyNotFoundException(key);
			}

			/// <summary>
			/// Returns the first non-null match among the Element entries of parentValues, in
			/// order; it returns null if none match, without throwing.
			/// </summary>
			object FindByName(string name) {
				foreach (object value in parentValues) {
					if (value is Element element) {
						object found = element.FindByName<object>(name);
						if (found != null) {
							return found;
						}
					}
				}
				return null;
			}
		}
	}
}
