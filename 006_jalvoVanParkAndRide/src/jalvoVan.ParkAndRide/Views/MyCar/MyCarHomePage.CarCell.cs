/*
 * Builds the row template for the car list in code. Each row is a shadowed card containing a
 * blurred backdrop with a sharp copy of the car image, the plate number, the parking location or a
 * no-parking note, and remove and edit buttons. Per-car values come from bindings on the row's
 * item, and a skeleton shimmer on the card and its parts follows that item's ShowShimmer flag.
 * Styles and converters are looked up first in the page's resources and then in the application's.
 * Sizes that differ by platform come from PlatformValue.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.MyCar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyCarHomePage : ContentPage
    {
        private static readonly Color ShimmerColor = Color.FromHex("#BBBBBB");
        private static readonly Color ActionButtonColor = Color.FromHex("#2AACE2");

        /// <summary>
        /// Runs as the list's DataTemplate factory each time a cell is created. Because the list
        /// recycles elements, a cell may be reused for another car, so every per-car value is bound
        /// rather than copied in here.
        /// </summary>
        private object CreateCarCell()
        {
            var cell = new ExtendedViewCellCore
            {
                SelectedBackgroundColor = (Color)FindResource("WhiteColor")
            };

            // The blurred copy goes into the grid first and the sharp image second, so the sharp
            // image draws on top of it. DownsampleToViewSize decodes the picture at view size
            // before the radius-20 blur is applied.
            var blurImage = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                DownsampleToViewSize = true,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            blurImage.SetBinding(CachedImage.SourceProperty, new Binding("CarImage"));
            blurImage.Transformations.Add(new BlurredTransformation { Radius = 20 });

            var carImage = new Image
            {
                HeightRequest = 150,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            carImage.SetBinding(Image.SourceProperty, new Binding("CarImage"));
            // The sharp image, its grid and the outer layout all take visibility from CarImage
            // through the same stringToBool converter, so the whole image area shows or collapses
            // as one.
            carImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("CarImage", converter: Converter("stringToBool")));

            var imageGrid = new Grid
            {
                HeightRequest = 150,
                Margin = PlatformValue(new Thickness(0), new Thickness(0), new Thickness(-16, -16, -16, 8))
            };
            // Proportional bounds (0,0,1,1) with all flags proportional make the grid fill the
            // whole AbsoluteLayout it sits in.
            AbsoluteLayout.SetLayoutBounds(imageGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(imageGrid, AbsoluteLayoutFlags.All);
            imageGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("CarImage", converter: Converter("stringToBool")));
            imageGrid.Children.Add(blurImage);
            imageGrid.Children.Add(carImage);

            var imageLayout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(imageLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(imageLayout, AbsoluteLayoutFlags.All);
            imageLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("CarImage", converter: Converter("stringToBool")));
            imageLayout.Children.Add(imageGrid);

            var carIcon = new Image
            {
                Source = "car_commute_bk.png",
                WidthRequest = 40,
                Style = (Style)FindResource("RoundedImageStyle")
            };
            var carIconFrame = new Frame
            {
                Style = (Style)FindResource("RoundedImageFrameStyle"),
                Content = carIcon
            };

            var numberCaption = new Label
            {
                Text = AppResources.CarNumberText,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)FindResource("Font14_label_Grey")
            };
            // While ShowShimmer is true, the caption is covered by a fading grey placeholder
            // instead of its text.
            ApplyShimmer(numberCaption, ShimmerColor);

            var numberLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)FindResource("Font20_DarkBlack_Reglr"),
                FontSize = PlatformValue(18d, 18d, 20d)
            };
            numberLabel.SetBinding(Label.TextProperty, new Binding("LprNo"));
            ApplyShimmer(numberLabel, ShimmerColor);

            var numberLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            numberLayout.Children.Add(numberCaption);
            numberLayout.Children.Add(numberLabel);

            var locationCaption = new Label
            {
                Text = AppResources.CarLocationText,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = (Style)FindResource("Font14_label_Grey")
            };
            ApplyShimmer(locationCaption, ShimmerColor);

            var floorName = new Label
            {
                Style = (Style)FindResource("Font20_DarkBlack_Reglr")
            };
            floorName.SetBinding(Label.TextProperty, new Binding("FloorName"));

            var zoneImage = new Image();
            zoneImage.SetBinding(Image.SourceProperty, new Binding("ZoneImg"));

            var slotNumber = new Label
            {
                Style = (Style)FindResource("Font20_DarkBlack_Reglr")
            };
            slotNumber.SetBinding(Label.TextProperty, new Binding("SlotNumber"));

            var floorLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            floorLayout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("FloorName", converter: Converter("floorToColor")));
            // The location block and the no-parking note both take visibility from SlotNumber
            // through floorToBool and differ only in the parameter, "11" here and "00" below.
            // Which one shows depends on how that converter reads the parameter.
            floorLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("SlotNumber", converter: Converter("floorToBool"), converterParameter: "11"));
            ApplyShimmer(floorLayout, ShimmerColor);
            floorLayout.Children.Add(floorName);
            floorLayout.Children.Add(zoneImage);
            floorLayout.Children.Add(slotNumber);

            var noParkingLabel = new Label
            {
                Text = AppResources.NoParkingInfo,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)FindResource("Font20_DarkBlack_Reglr"),
                FontSize = PlatformValue(12d, 12d, 14d)
            };
            noParkingLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("SlotNumber", converter: Converter("floorToBool"), converterParameter: "00"));
            ApplyShimmer(noParkingLabel, ShimmerColor);

            var locationLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            locationLayout.Children.Add(locationCaption);
            locationLayout.Children.Add(floorLayout);
            locationLayout.Children.Add(noParkingLabel);

            var detailsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(8, 16, 8, 0)
            };
            Grid.SetRow(detailsLayout, 0);
            detailsLayout.Children.Add(carIconFrame);
            detailsLayout.Children.Add(numberLayout);
            detailsLayout.Children.Add(locationLayout);

            var topSection = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0
            };
            Grid.SetRow(topSection, 0);
            topSection.Children.Add(imageLayout);
            topSection.Children.Add(detailsLayout);

            var removeButton = new Button
            {
                Image = "delete_group.png",
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = ActionButtonColor,
                HeightRequest = PlatformValue(32d, 32d, 36d),
                WidthRequest = PlatformValue(32d, 32d, 36d),
                CornerRadius = PlatformValue(2, 2, 4)
            };
            // ClassId carries the car's RegisterId on each button.
            removeButton.SetBinding(Element.ClassIdProperty, new Binding("RegisterId"));
            // A row's BindingContext is the car item, so the command is taken from the page's
            // BindingContext through the element registered as "MyCarPage". That registration
            // happens in InitializeComponent before the template is set. The "." parameter then
            // passes the whole car item to the command.
            removeButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.RemoveCarCommand", source: FindByName("MyCarPage")));
            removeButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // Buttons are hidden while the shimmer runs instead of getting a placeholder colour.
            ApplyButtonShimmer(removeButton);

            var editButton = new Button
            {
                Image = "edit_group.png",
                Margin = new Thickness(8, 0, 0, 0),
                BackgroundColor = ActionButtonColor,
                HeightRequest = PlatformValue(32d, 32d, 36d),
                WidthRequest = PlatformValue(32d, 32d, 36d),
                CornerRadius = PlatformValue(2, 2, 4)
            };
            editButton.SetBinding(Element.ClassIdProperty, new Binding("RegisterId"));
            editButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.EditCarCommand", source: FindByName("MyCarPage")));
            editButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            ApplyButtonShimmer(editButton);

            var buttonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(8, 8, 8, 0),
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0
            };
            Grid.SetRow(buttonLayout, 1);
            buttonLayout.Children.Add(removeButton);
            buttonLayout.Children.Add(editButton);

            var contentGrid = new Grid();
            // Two auto-height rows: the image and details section in row 0, the button row in row
            // 1.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.Children.Add(topSection);
            contentGrid.Children.Add(buttonLayout);

            var cardFrame = new Frame
            {
                HasShadow = true,
                Margin = new Thickness(16, 8),
                Padding = new Thickness(0, 0, 0, 16),
                BackgroundColor = (Color)FindResource("WhiteColor"),
                IsClippedToBounds = true,
                Content = contentGrid
            };
            // IsParent marks the card as the skeleton container for the views inside it, and the
            // card itself shimmers in white.
            cardFrame.SetValue(Skeleton.IsParentProperty, true);
            ApplyShimmer(cardFrame, Color.White);

            // Each cell gets its own name scope because the same names are registered again in
            // every cell.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            RegisterCellName(nameScope, "BlurImage", blurImage);
            RegisterCellName(nameScope, "FloorName", floorName);
            RegisterCellName(nameScope, "ZoneName", zoneImage);
            RegisterCellName(nameScope, "SlotNumber", slotNumber);
            RegisterCellName(nameScope, "RemoveButtonControl", removeButton);
            RegisterCellName(nameScope, "EditButtonControl", editButton);

            cell.View = cardFrame;
            return cell;
        }

        /// <summary>
        /// Looks in the page's dictionary first, so the converters added in InitializeComponent are
        /// found there. Any other key falls through to the application dictionary, whose indexer
        /// throws KeyNotFoundException when the key is absent.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The cast throws InvalidCastException if the resource under this key is not an
        /// IValueConverter.
        /// </summary>
        private IValueConverter Converter(string key)
        {
            return (IValueConverter)FindResource(key);
        }

        /// <summary>
        /// Example: PlatformValue(18d, 18d, 20d) gives 20 on UWP, 18 on iOS, and 18 on Android or
        /// any other platform, since the default branch returns the Android value.
        /// </summary>
        private static T PlatformValue<T>(T android, T iOS, T uwp)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.UWP:
                    return uwp;
                case Device.iOS:
                    return iOS;
                default:
                    return android;
            }
        }

        /// <summary>
        /// Builds a fresh fade animation on each call, so every view gets its own instance.
        /// ProvideValue is called without a service provider.
        /// </summary>
        private static BaseAnimation CreateShimmerAnimation()
        {
            return ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
        }

        /// <summary>
        /// The busy state is bound, so the shimmer turns on and off with each item's ShowShimmer.
        /// The animation and placeholder colour are fixed values.
        /// </summary>
        private static void ApplyShimmer(BindableObject view, Color shimmerBackground)
        {
            view.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
            view.SetValue(Skeleton.AnimationProperty, CreateShimmerAnimation());
            view.SetValue(Skeleton.BackgroundColorProperty, shimmerBackground);
        }

        private static void ApplyButtonShimmer(Button button)
        {
            button.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
            button.SetValue(Skeleton.AnimationProperty, CreateShimmerAnimation());
            button.SetValue(Skeleton.HideProperty, true);
        }

        /// <summary>
        /// The name is registered in the cell's scope. StyleId is set to the same name only when it
        /// is still null, so an existing StyleId is kept.
        /// </summary>
        private static void RegisterCellName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
                element.StyleId = name;
        }
    }
}
