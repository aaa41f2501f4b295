/*
 * Builds, in code, the list cell shown for each offer on the category detail page. The cell is a
 * rounded frame holding an optional image area and a details row with the name, duration, price
 * and a book button. Every visual part binds to properties of the row's item, except the book
 * command, which comes from the element named "specialOfferDetailPage". While the item's
 * ShowShimmer is true, the skeleton library draws fading placeholders over the parts passed to
 * ApplyShimmer. Styles and colours come from FindStaticResource, which looks in the page's own
 * resources before the application's.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Services.ViewModels;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Prism.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
	public partial class CategorieDetailPage : ContentPage
	{
        /// <summary>
        /// Grey placeholder colour used for the text and button shimmer; the frame shimmers in
        /// white instead.
        /// </summary>
        static readonly Color ShimmerColor = Color.FromHex("#BBBBBB");

        void OnTemplateSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        DataTemplate CreateOfferTemplate()
        {
            // The template calls CreateOfferCell for each cell it creates, so every row gets its
            // own view tree and its own animation objects.
            return new DataTemplate(CreateOfferCell);
        }

        ViewCell CreateOfferCell()
        {
            var cell = new ExtendedViewCellCore();
            cell.SetValue(ExtendedViewCellCore.SelectedBackgroundColorProperty, Color.Transparent);

            var frame = new Frame
            {
                Margin = new Thickness(0, 8, 0, 8),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                IsClippedToBounds = true,
                CornerRadius = 4,
                BackgroundColor = (Color)FindStaticResource("WhiteColor"),
                HasShadow = false
            };
            ApplyShimmer(frame, Color.White);
            // Marks the frame as the skeleton parent of the shimmering views inside it.
            frame.SetValue(Skeleton.IsParentProperty, true);

            var rootLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var imageLayout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(imageLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(imageLayout, AbsoluteLayoutFlags.All);
            // The whole image area is shown only when the resource converter maps OfferImagePath
            // to true, so that converter decides when an offer counts as having an image.
            imageLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("OfferImagePath", converter: (IValueConverter)FindStaticResource("imageToBoolConverter")));

            var imageGrid = new Grid { Margin = new Thickness(0) };
            imageGrid.SetBinding(VisualElement.HeightRequestProperty, "ImageHeightReq");
            // Proportional bounds (0,0,1,1) with all flags make the grid fill the AbsoluteLayout
            // that holds it.
            AbsoluteLayout.SetLayoutBounds(imageGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(imageGrid, AbsoluteLayoutFlags.All);

            // Aspect-filled, downsampled copy of the same image that stretches across the grid
            // behind the real image.
            var blurredImage = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                DownsampleToViewSize = true
            };
            blurredImage.SetBinding(CachedImage.SourceProperty, "OfferImagePath");
            // A blur radius of 20 turns the copy into a soft backdrop, so it does not compete with
            // the sharp image.
            blurredImage.Transformations.Add(new BlurredTransformation { Radius = 20 });
            imageGrid.Children.Add(blurredImage);

            var offerImage = new Image();
            offerImage.SetBinding(Image.SourceProperty, "OfferImagePath");
            offerImage.SetBinding(VisualElement.HeightRequestProperty, "ImageHeightReq");
            // Added after the blurred copy in the same grid cell, so it draws on top. Both views
            // take their height from ImageHeightReq.
            imageGrid.Children.Add(offerImage);

            imageLayout.Children.Add(imageGrid);
            rootLayout.Children.Add(imageLayout);

            var detailsLayout = new StackLayout
            {
                Padding = new Thickness(16, 8),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = (Color)FindStaticResource("WhiteColor")
            };

            var infoLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };

            var nameLabel = new Label { Style = (Style)FindStaticResource("Font14_label_DarkBlack_regulr") };
            nameLabel.SetBinding(Label.TextProperty, "OfferingName");
            ApplyShimmer(nameLabel, ShimmerColor);
            infoLayout.Children.Add(nameLabel);

            var durationLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };
            durationLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDurationVisible");

            var clockIcon = new Image
            {
                Source = "clock_circular_icon.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = OnPlatformValue(16, 16, 20),
                HeightRequest = OnPlatformValue(16, 16, 20)
            };
            // The icon gets the busy binding without a shimmer animation. With Hide set, it is
            // hidden while ShowShimmer is true instead of being drawn as a placeholder.
            clockIcon.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            clockIcon.SetValue(Skeleton.HideProperty, true);
            durationLayout.Children.Add(clockIcon);

            var durationLabel = new Label { Style = (Style)FindStaticResource("Font14_DarkBlack_Bold") };
            durationLabel.SetBinding(Label.TextProperty, "OfferingDuration");
            ApplyShimmer(durationLabel, ShimmerColor);
            durationLayout.Children.Add(durationLabel);

            infoLayout.Children.Add(durationLayout);
            detailsLayout.Children.Add(infoLayout);

            var actionLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                MinimumWidthRequest = 130,
                Spacing = 5
            };

            var priceLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 36
            };
            priceLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCostVisible");
            ApplyShimmer(priceLabel, ShimmerColor);
            // Hide overrides the placeholder here, so the price label is hidden rather than drawn
            // grey while the item is loading.
            priceLabel.SetValue(Skeleton.HideProperty, true);

            var priceText = new FormattedString();
            // The currency symbol is copied as plain text when the cell is built, not bound. A
            // cell already built keeps the symbol it had at that time.
            priceText.Spans.Add(new Span
            {
                Style = (Style)FindStaticResource("Font14_label_DarkBlack_regulr"),
                Text = CoreAppData.CurrencySymbol
            });
            var priceSpan = new Span { Style = (Style)FindStaticResource("Font16_label_DarkBlack_regulr") };
            priceSpan.SetBinding(Span.TextProperty, "OfferActualPrice");
            priceText.Spans.Add(priceSpan);
            priceLabel.FormattedText = priceText;
            actionLayout.Children.Add(priceLabel);

            var bookButton = new Button
            {
                Style = (Style)FindStaticResource("Btn14_SkyBlue"),
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                MinimumHeightRequest = 36,
                Padding = new Thickness(0, -2, 0, 0),
                VerticalOptions = LayoutOptions.EndAndExpand,
                MinimumWidthRequest = 112,
                WidthRequest = OnPlatformValue(140, 140, 160),
                CornerRadius = (int)OnPlatformValue(4, 4, 6)
            };
            bookButton.SetBinding(Button.TextProperty, "ButtonText");
            // The source is the named page element rather than the row item, so the path reads
            // BookCommand from that element's binding context, shared by all rows.
            bookButton.SetBinding(Button.CommandProperty,
                new Binding("BindingContext.BookCommand", source: this.FindByName<Element>("specialOfferDetailPage")));
            // The "." path passes the whole row item to the command as its parameter.
            bookButton.SetBinding(Button.CommandParameterProperty, ".");
            bookButton.SetBinding(VisualElement.IsVisibleProperty, "IsTimeSlotAvailable");
            ApplyShimmer(bookButton, ShimmerColor);
            actionLayout.Children.Add(bookButton);

            detailsLayout.Children.Add(actionLayout);
            rootLayout.Children.Add(detailsLayout);

            frame.Content = rootLayout;
            cell.View = frame;
            return cell;
        }

        static void ApplyShimmer(BindableObject element, Color shimmerColor)
        {
            // Binds IsBusy to the element's own context, so each row shimmers according to its own
            // item. Each call also creates a new fade animation for that element.
            element.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            element.SetValue(Skeleton.AnimationProperty, CreateShimmerAnimation());
            element.SetValue(Skeleton.BackgroundColorProperty, shimmerColor);
        }

        static BaseAnimation CreateShimmerAnimation()
        {
            var extension = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
            // Runs the XAML markup extension directly with no service provider to get the same
            // fade animation that markup would produce.
            return ((IMarkupExtension<BaseAnimation>)extension).ProvideValue(null);
        }

        static double OnPlatformValue(double android, double iOS, double uwp)
        {
            // Example: OnPlatformValue(140, 140, 160) returns 160 on UWP and 140 on Android or
            // iOS. Any other platform gets -1, which Forms treats as no size request for
            // WidthRequest and HeightRequest.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return iOS;
                case Device.UWP:
                    return uwp;
                default:
                    return -1;
            }
        }

        object FindStaticResource(string key)
        {
            // Page-level resources win over application resources with the same key. A key found
            // in neither makes the application dictionary's indexer throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
