/*
 * Builds in code the list cell for one commute option: a card with a header row (mode image,
 * title, travel duration), two lines of info and a horizontally scrolling strip of travel steps
 * with a blue underline. Every value shown comes from bindings on the cell's binding context, not
 * from fields. ApplyShimmer links the card and each label to the context's ShowShimmer property,
 * so skeleton placeholders with a fade animation appear while it is true. The step strip shows
 * only when TravelDetailsData passes the visibility converter.
 */
using jalvoVan.ParkAndRide.ViewModels.Commute;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

using jalvoVan.ParkAndRide.Models;
using Xamarin.Essentials;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    public partial class CommuteMainPage : ContentPage
    {
        /// <summary>
        /// Grey fill for the label placeholders; the card itself gets white, so the grey bars stand
        /// out against it.
        /// </summary>
        private static readonly Color ShimmerColor = Color.FromHex("#BBBBBB");

        /// <summary>
        /// Builds a new view tree on each call, so each cell gets its own views, with the data
        /// supplied through bindings.
        /// </summary>
        private ViewCell CreateCommuteOptionCell()
        {
            var cell = new ExtendedViewCellCore
            {
                SelectedBackgroundColor = (Color)FindResource("WhiteColor")
            };

            var card = new Frame
            {
                Margin = new Thickness(16, 12, 16, 4),
                Padding = new Thickness(8),
                CornerRadius = 5,
                HasShadow = false
            };
            // Marks the card as the skeleton parent of the views inside it, which shimmer on their
            // own via ApplyShimmer.
            card.SetValue(Skeleton.IsParentProperty, true);
            ApplyShimmer(card, Color.White);
            // On UWP the card's background is set to the white resource; on other platforms the
            // Frame keeps its default.
            if (Device.RuntimePlatform == Device.UWP)
                card.BackgroundColor = (Color)FindResource("WhiteColor");

            // Rows: 0 header, 1 general info, 2 time info, 3 step strip. Auto heights follow
            // content, so a hidden strip takes no height.
            var content = new Grid();
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The image column sizes to the image; title and duration split the remaining width
            // equally as two star columns.
            var header = new Grid();
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var modeImage = new Image
            {
                Style = (Style)FindResource("RoundedImageStyle")
            };
            // The image source is derived from the mode name by the converter, not bound to an
            // image property.
            modeImage.SetBinding(Image.SourceProperty, new Binding("CommuteModeName", converter: (IValueConverter)FindResource("stringToImageConverter")));
            var modeImageFrame = new Frame
            {
                Style = (Style)FindResource("RoundedImageFrameStyle"),
                Content = modeImage
            };
            // No column is set, so the image frame lands in column 0.
            header.Children.Add(modeImageFrame);

            var titleLabel = new Label
            {
                MaxLines = 1,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindResource("Font24_label_DarkBlack")
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            Grid.SetColumn(titleLabel, 1);
            ApplyShimmer(titleLabel, ShimmerColor);
            header.Children.Add(titleLabel);

            var durationLabel = new Label
            {
                TextColor = (Color)FindResource("DarkBlackColor"),
                Margin = new Thickness(0, 10, 8, 0),
                FontSize = (double)FindResource("FontSizeHeader"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)FindResource("Font14_label_Grey"),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            durationLabel.SetBinding(Label.TextProperty, "TravelDuration");
            Grid.SetColumn(durationLabel, 2);
            ApplyShimmer(durationLabel, ShimmerColor);
            header.Children.Add(durationLabel);

            // No row is set, so the header grid lands in row 0.
            content.Children.Add(header);

            var generalInfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindResource("Font14_label_Grey"),
                TextColor = (Color)FindResource("DarkBlackColor")
            };
            generalInfoLabel.SetBinding(Label.TextProperty, "GeneralInfo");
            Grid.SetRow(generalInfoLabel, 1);
            ApplyShimmer(generalInfoLabel, ShimmerColor);
            content.Children.Add(generalInfoLabel);

            var timeInfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)FindResource("Font14_label_Grey"),
                TextColor = (Color)FindResource("DarkBlackColor")
            };
            timeInfoLabel.SetBinding(Label.TextProperty, "TimeInfo");
            Grid.SetRow(timeInfoLabel, 2);
            ApplyShimmer(timeInfoLabel, ShimmerColor);
            content.Children.Add(timeInfoLabel);

            var travelDetails = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(travelDetails, 3);
            // Shows the step strip only when the converter, given the selectedText resource as its
            // parameter, maps TravelDetailsData to true.
            travelDetails.SetBinding(VisualElement.IsVisibleProperty, new Binding("TravelDetailsData",
                converter: (IValueConverter)FindResource("stringToBoolConverter"),
                converterParameter: FindResource("selectedText")));

            var travelDetailsRepeater = new RepeaterView
            {
                Orientation = StackOrientation.Horizontal,
                ItemTemplate = new DataTemplate(LoadStepTemplate)
            };
            // Each item in TravelDetailsData is drawn with LoadStepTemplate, side by side, inside
            // the horizontal scroll view.
            travelDetailsRepeater.SetBinding(RepeaterView.ItemsSourceProperty, "TravelDetailsData", BindingMode.TwoWay);

            var travelDetailsScroll = new ScrollView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                Orientation = ScrollOrientation.Horizontal,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Content = travelDetailsRepeater
            };
            travelDetails.Children.Add(travelDetailsScroll);

            var underline = new BoxView
            {
                HeightRequest = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, -5, 0, 0),
                BackgroundColor = (Color)FindResource("SkyBlueColor")
            };
            travelDetails.Children.Add(underline);

            content.Children.Add(travelDetails);

            card.Content = content;
            cell.View = card;
            return cell;
        }

        /// <summary>
        /// Ties the view's skeleton state to ShowShimmer and sets the placeholder colour and a fade
        /// animation. Each call sets its own values, so the card and labels can use different
        /// colours.
        /// </summary>
        private static void ApplyShimmer(View view, Color skeletonColor)
        {
            view.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            view.SetValue(Skeleton.BackgroundColorProperty, skeletonColor);
            view.SetValue(Skeleton.AnimationProperty, CreateFadeAnimation());
        }

        private static BaseAnimation CreateFadeAnimation()
        {
            // The animation is taken from the markup extension's ProvideValue with no service
            // provider. ApplyShimmer calls this once for each view.
            IMarkupExtension<BaseAnimation> animation = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
            return animation.ProvideValue(null);
        }
    }
}
