/*
 * Builds the row template for a list of offerings, where every row is a white card showing the
 * offering's image, name, optional duration, a struck-through regular price, the offer price and a
 * booking button. All row content comes from bindings against the item's properties, while the
 * button's command comes from the page's own binding context. Each row gets a fresh control tree
 * and its own name scope in which the strike-through line is registered as "strikeOut", so every
 * row can be searched for it by that name.
 */
using System;
using System.Linq;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using jalvoVan.Core;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class CategorieDetailPage : ContentPage
    {
        /// <summary>
        /// The lambda passed to DataTemplate runs once per row that gets created, not here, so
        /// every control below is new for each row. The page resource lookups use the dictionary
        /// indexer, which throws when a key is absent, so a missing style or colour key fails at
        /// row creation.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            DataTemplate offers = new DataTemplate(() =>
                 {
                     Frame frameCell = new Frame
                     {
                         CornerRadius = 4,
                         Padding = new Thickness(0),
                         HasShadow = false,
                         BackgroundColor = (Color)Application.Current.Resources["WhiteColor"],
                         Margin = new Thickness(16, 8, 16, 16)
                     };

                     // Declared ahead of construction so that strikeOut is still in scope when it
                     // is registered by name at the end of the factory.
                     StackLayout outerSL, mianSL, nameSL, durationSL, priceSL;
                     AbsoluteLayout imageAL;
                     Grid imageHldr, strikeGrid;
                     BoxView strikeOut;

                     // Blurred backdrop: AspectFill crops the picture to fill the whole holder,
                     // the blur radius is 20 and the image is downsampled to the view size before
                     // the transformation runs.
                     CachedImage offerCachedImage = new CachedImage
                     {
                         Aspect = Aspect.AspectFill,
                         HorizontalOptions = LayoutOptions.Fill,
                         VerticalOptions = LayoutOptions.Fill,
                         DownsampleToViewSize = true,
                         Transformations = { new BlurredTransformation(20) }
                     };
                     offerCachedImage.SetBinding(CachedImage.SourceProperty, "OfferImagePath");

                     Image offerImage = new Image();
                     // Uses the same source path as the blurred copy. A Grid places both children
                     // in the same cell with the later one on top, so this image draws over the
                     // blur, and with the default AspectFit any bands it leaves uncovered show the
                     // blurred fill.
                     offerImage.SetBinding(Image.SourceProperty, "OfferImagePath");
                     // The image height comes from the item, so each row's picture area can differ
                     // in height.
                     offerImage.SetBinding(VisualElement.HeightRequestProperty, "ImageHeightReq");

                     imageHldr = new Grid
                     {
                         Margin = new Thickness(0),
                         Children =
                          {
                              offerCachedImage,
                              offerImage
                          },
                     };
                     // The holder gets the same bound height, which keeps the blurred fill exactly
                     // as tall as the sharp image.
                     imageHldr.SetBinding(VisualElement.HeightRequestProperty, "ImageHeightReq");
                     // With AbsoluteLayoutFlags.All the rectangle (0, 0, 1, 1) is proportional,
                     // meaning the holder spans the full width and height of the AbsoluteLayout
                     // that contains it.
                     AbsoluteLayout.SetLayoutBounds(imageHldr, new Rectangle(0, 0, 1, 1));
                     AbsoluteLayout.SetLayoutFlags(imageHldr, AbsoluteLayoutFlags.All);

                     imageAL = new AbsoluteLayout
                     {
                         Margin = new Thickness(0),
                         Children =
                          {
                              imageHldr
                          },
                     };
                     AbsoluteLayout.SetLayoutBounds(imageAL, new Rectangle(0, 0, 1, 1));
                     AbsoluteLayout.SetLayoutFlags(imageAL, AbsoluteLayoutFlags.All);

                     Label nameLabel = new Label
                     {
                         Style = (Style)Application.Current.Resources["Font14_label_DarkBlue"],
                     };
                     nameLabel.SetBinding(Label.TextProperty, "OfferingName");

                     Label durationLabel = new Label
                     {
                         Style = (Style)Application.Current.Resources["Font14_DarkBlack_Bold"],
                     };
                     durationLabel.SetBinding(Label.TextProperty, "OfferingDuration");

                     // Duration row: a clock icon sized 16 on Android and iOS, 20 on UWP and -1
                     // elsewhere, where -1 leaves the size unrequested, followed by the duration
                     // text.
                     durationSL = new StackLayout
                     {
                         Orientation = StackOrientation.Horizontal,
                         Margin = new Thickness(0, 10, 0, 0),
                         Spacing = 5,
                         Children =
                         {
                             new Image
                             {
                                 // The converter turns a plain file name into an ImageSource in
                                 // the same way a XAML attribute string would be converted.
                                 Source = new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("clock_circular_icon.png") as ImageSource,
                                 VerticalOptions = LayoutOptions.CenterAndExpand,
                                 WidthRequest = Device.RuntimePlatform == (Device.Android) ? 16 : Device.RuntimePlatform == (Device.iOS) ? 16 : (Device.RuntimePlatform == (Device.UWP)) ? 20 : -1,
                                 HeightRequest = Device.RuntimePlatform == (Device.Android) ? 16 : Device.RuntimePlatform == (Device.iOS) ? 16 : (Device.RuntimePlatform == (Device.UWP)) ? 20 : -1
                             },
                             durationLabel
                         }
                     };
                     // The whole icon-and-text row is hidden when the item's IsDurationVisible is
                     // false.
                     durationSL.SetBinding(VisualElement.IsVisibleProperty, "IsDurationVisible");

                     nameSL = new StackLayout
                     {
                         Children =
                         {
                             nameLabel,
                             durationSL
                         }
                     };

                     Span actualPriceSpan = new Span();
                     actualPriceSpan.SetBinding(Span.TextProperty, "OfferActualPrice");

                     // A BoxView one unit tall and vertically centred over the price label draws
                     // the strike-through; the top margin of 3 moves it slightly below the true
                     // centre of the text.
                     strikeOut = new BoxView
                     {
                         HeightRequest = 1,
                         Color = (Color)Application.Current.Resources["DarkBlackColor"],
                         VerticalOptions = LayoutOptions.Center,
                         Margin = new Thickness(0, 3, 0, 0),
                         Opacity = 1
                     };

                     // The label and the line share the grid's single cell, so the line overlays
                     // the text. The grid width comes from StrikeOutWidthOffer, so the line's
                     // length follows that bound value rather than the measured width of the price
                     // text.
                     strikeGrid = new Grid
                     {
                         HorizontalOptions = LayoutOptions.EndAndExpand,
                         Children =
                         {
                             new Label
                              {
                                  // The right margin of 5 keeps the text clear of the grid's end,
                                  // so the line runs slightly past the last digit.
                                  VerticalOptions = LayoutOptions.Start,
                                  Style = (Style)Application.Current.Resources["Font14_DarkBlack_Bold"],
                                  HorizontalOptions = LayoutOptions.EndAndExpand,
                                  Margin = new Thickness(0,0,5,0),
                                  FormattedText = new FormattedString
                                  {
                                     Spans =
                                     {
                                         new Span{ Text = CoreAppData.CurrencySymbol},
                                         actualPriceSpan,
                                     }
                                  },
                              },
                             strikeOut
                         },
                     };
                     strikeGrid.SetBinding(VisualElement.WidthRequestProperty, "StrikeOutWidthOffer");

                     // Gives the bound offer price the same orange style as the currency symbol
                     // span placed in front of it.
                     Span offerPriceSpan = new Span { Style = (Style)Application.Current.Resources["Font16_label_Orange"] };
                     offerPriceSpan.SetBinding(Span.TextProperty, "OfferingPrice");

                     // Booking button width is 140 on Android and iOS, 180 on UWP and -1
                     // elsewhere, with minimums of 112 by 36.
                     Button bookButton = new Button
                     {
                         Style = (Style)Application.Current.Resources["Btn14_SkyBlue"],
                         CornerRadius = 4,
                         Text = AppResources.ShowTimesLabel,
                         HeightRequest = 36,
                         MinimumHeightRequest = 36,
                         MinimumWidthRequest = 112,
                         WidthRequest = Device.RuntimePlatform == (Device.Android) ? 140 : Device.RuntimePlatform == (Device.iOS) ? 140 : (Device.RuntimePlatform == (Device.UWP)) ? 180 : -1,
                         HorizontalOptions = LayoutOptions.EndAndExpand,
                         VerticalOptions = LayoutOptions.EndAndExpand
                     };
                     // Setting source to this makes the path resolve against the page instead of
                     // the row item, so every row calls the page's BookCommand.
                     bookButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.BookCommand", source: this));
                     // The "." path passes the row's own item as the command parameter, which lets
                     // the shared command tell which offering was chosen.
                     bookButton.SetBinding(Button.CommandParameterProperty, ".");
                     // The button appears only while the item's IsTimeSlotAvailable is true.
                     bookButton.SetBinding(VisualElement.IsVisibleProperty, "IsTimeSlotAvailable");

                     // Right-hand column stacked top to bottom: struck regular price, offer price,
                     // then button, with no spacing between them.
                     priceSL = new StackLayout
                     {
                         HorizontalOptions = LayoutOptions.EndAndExpand,
                         Spacing = 0,
                         Children =
                         {
                             strikeGrid,
                             new Label
                             {
                                 HorizontalOptions = LayoutOptions.EndAndExpand,
                                 VerticalOptions = LayoutOptions.Start,
                                 FormattedText = new FormattedString
                                 {
                                     Spans =
                                     {
                                         new Span{Text = CoreAppData.CurrencySymbol, Style = (Style)Application.Current.Resources["Font16_label_Orange"]},
                                         offerPriceSpan
                                     }
                                 },
                             },
                             bookButton
                         }
                     };

                     // Horizontal row with name and duration on the left and the price column
                     // pushed to the right by its EndAndExpand option.
                     mianSL = new StackLayout
                     {
                         Orientation = StackOrientation.Horizontal,
                         Margin = new Thickness(10),
                         Children =
                         {
                             nameSL,
                             priceSL
                         }
                     };

                     // The image area sits above the text row inside the card.
                     outerSL = new StackLayout()
                     {
                         Margin = new Thickness(0),
                         Children =
                         {
                             imageAL,mianSL
                         },
                     };
                     frameCell.Content = outerSL;

                     // A transparent selected background keeps a tapped row from being
                     // highlighted.
                     var cell = new ExtendedViewCellCore
                     {
                         SelectedBackgroundColor = Color.Transparent,
                         View = frameCell
                     };
                     // Each row gets its own scope, so registering the same "strikeOut" name in
                     // every row does not collide, as it would if all rows shared one scope.
                     INameScope nameScope = new NameScope();
                     NameScope.SetNameScope(cell, nameScope);
                     nameScope.RegisterName("strikeOut", strikeOut);
                     // A newly built BoxView has no StyleId yet, so this sets it to the same name
                     // the line was registered under.
                     if (strikeOut.StyleId == null)
                     {
                         strikeOut.StyleId = "strikeOut";
                     }
                     return cell;
                 });


            // Handing back the template only stores the factory; no row is built until the list
            // asks for one.
            return offers;
        }
    }
}
