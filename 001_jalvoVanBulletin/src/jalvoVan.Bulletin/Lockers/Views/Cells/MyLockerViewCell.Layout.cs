/*
 * Builds the locker card in code: a white frame around a five-row grid (header, locker number and
 * start of use, floor and zone, sharing, share button) whose labels bind to the cell's item. Most
 * views get a fade skeleton driven by ShowShimmer, and the sharing row appears only while
 * IsCardExpanded is true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;
using jalvoVan.Bulletin.Converters;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Resources;

namespace jalvoVan.Bulletin.Lockers.Views.Cells
{
    public partial class MyLockerViewCell : BaseTemplateCell
    {
        private void InitializeComponent()
        {
            var shimmerColor = new Color(0.7333333492279053, 0.7333333492279053, 0.7333333492279053, 1d);
            var stringToImage = new StringToImageVisibility();

            myLockerCell = this;

            // Header: locker image and title
            var lockerImage = new Image
            {
                Source = "nd_lockers_blk.png",
                Style = GetStyle("RoundedImageStyle")
            };

            var imageFrame = new Frame
            {
                Style = GetStyle("RoundedImageFrameStyle"),
                Content = lockerImage
            };
            ApplyShimmer(imageFrame);
            imageFrame.SetValue(Skeleton.BackgroundColorProperty, shimmerColor);

            var titleLabel = new Label
            {
                Style = GetStyle("Font16_label_DarkBlack_regulr"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, "MyLockerTitle");
            ApplyShimmer(titleLabel);
            titleLabel.SetValue(Skeleton.BackgroundColorProperty, shimmerColor);

            var titleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children = { imageFrame, titleLabel }
            };

            var headerStack = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                BackgroundColor = Color.Transparent,
                Children = { titleGrid }
            };

            var headerGrid = new Grid { Children = { headerStack } };
            Grid.SetRow(headerGrid, 0);

            // Locker number and start of use
            var lockerNumberCaption = new Label
            {
                Text = AppResources.LockerNumberLabel,
                Style = GetStyle("Font14_label_Grey"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            ApplyShimmer(lockerNumberCaption);
            lockerNumberCaption.SetValue(Skeleton.HideProperty, true);

            var lockerNumberLabel = new Label
            {
                Style = GetStyle("Font14_label_DarkBlack_regulr"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            lockerNumberLabel.SetBinding(Label.TextProperty, "LockerNumber");
            ApplyShimmer(lockerNumberLabel);
            lockerNumberLabel.SetValue(Skeleton.BackgroundColorProperty, shimmerColor);

            var lockerNumberStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                Children = { lockerNumberCaption, lockerNumberLabel }
            };

            var inUseFromCaption = new Label
            {
                Text = AppResources.InUseFromLabel,
                Style = GetStyle("Font14_label_Grey"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                WidthRequest = 90,
                MinimumWidthRequest = 90
            };
            ApplyShimmer(inUseFromCaption);
            inUseFromCaption.SetValue(Skeleton.HideProperty, true);

            var usedFromLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = GetStyle("Font14_label_DarkBlack_regulr"),
                HorizontalTextAlignment = TextAlignment.End,
                WidthRequest = 90,
                MinimumWidthRequest = 90
            };
            usedFromLabel.SetBinding(Label.TextProperty, "UsedFrom");
            ApplyShimmer(usedFromLabel);
            usedFromLabel.SetValue(Skeleton.BackgroundColorProperty, shimmerColor);

            var usedFromStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0,
                Children = { inUseFromCaption, usedFromLabel }
            };

            var lockerStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 8),
                Children = { lockerNumberStack, usedFromStack }
            };

            var lockerGrid = new Grid { Children = { lockerStack } };
            Grid.SetRow(lockerGrid, 1);

            // Floor and zone
            var floorCaption = new Label
            {
                Text = AppResources.DeskControlFloor,
                Style = GetStyle("Font14_label_Grey"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            ApplyShimmer(floorCaption);
            floorCaption.SetValue(Skeleton.HideProperty, true);

            var floorLabel = new Label
            {
                Style = GetStyle("Font14_label_DarkBlack_regulr"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            floorLabel.SetBinding(Label.TextProperty, "FloorName");
            ApplyShimmer(floorLabel);
            floorLabel.SetValue(Skeleton.BackgroundColorProperty, shimmerColor);

            var floorStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                Children = { floorCaption, floorLabel }
            };

            var zoneCaption = new Label
            {
                Text = AppResources.ZoneLabel,
                Style = GetStyle("Font14_label_Grey"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                WidthRequest = 90,
                MinimumWidthRequest = 90
            };
            ApplyShimmer(zoneCaption);
            zoneCaption.SetValue(Skeleton.HideProperty, true);

            var zoneLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = GetStyle("Font14_label_DarkBlack_regulr"),
                HorizontalTextAlignment = TextAlignment.End,
                MinimumWidthRequest = 90
            };
            zoneLabel.SetBinding(Label.TextProperty, "ZoneName");
            ApplyShimmer(zoneLabel);
            zoneLabel.SetValue(Skeleton.BackgroundColorProperty, shimmerColor);

            var zoneStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0,
                Children = { zoneCaption, zoneLabel }
            };

            var locationStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 8),
                Children = { floorStack, zoneStack }
            };

            var locationGrid = new Grid { Children = { locationStack } };
            Grid.SetRow(locationGrid, 2);

            // Shared with people and groups
            var sharedWithCaption = new Label
            {
                Text = AppResources.LockerSharedWithLabel,
                Style = GetStyle("Font14_label_Grey"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                WidthRequest = 90,
                MinimumWidthRequest = 90
            };

            var peopleCaption = new Label
            {
                Text = AppResources.PeopleLabel,
                Style = GetStyle("Font14_label_Grey"),
                WidthRequest = 65,
                MinimumWidthRequest = 65,
                HorizontalOptions = LayoutOptions.Start
            };

            var peopleLabel = new Label
            {
                Style = GetStyle("Font14_label_DarkBlack_regulr"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0)
            };
            peopleLabel.SetBinding(Label.TextProperty, "MyLockerPeople");

            var peopleStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { peopleCaption, peopleLabel }
            };
            peopleStack.SetBinding(VisualElement.IsVisibleProperty, "MyLockerPeople", converter: stringToImage);

            var groupsCaption = new Label
            {
                Text = AppResources.GroupPlaceHolder,
                Style = GetStyle("Font14_label_Grey"),
                WidthRequest = 65,
                MinimumWidthRequest = 65,
                HorizontalOptions = LayoutOptions.Start
            };

            var groupsLabel = new Label
            {
                Style = GetStyle("Font14_label_DarkBlack_regulr"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0)
            };
            groupsLabel.SetBinding(Label.TextProperty, "MyLockerGroups");

            var groupsStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 4,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { groupsCaption, groupsLabel }
            };
            groupsStack.SetBinding(VisualElement.IsVisibleProperty, "MyLockerGroups", converter: stringToImage);

            var sharedWithStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 8),
                Children = { sharedWithCaption, peopleStack, groupsStack }
            };
            sharedWithStack.SetBinding(VisualElement.IsVisibleProperty, "IsSharedWithVisible", BindingMode.TwoWay);

            var sharedWithGrid = new Grid { Children = { sharedWithStack } };
            Grid.SetRow(sharedWithGrid, 3);
            sharedWithGrid.SetBinding(VisualElement.IsVisibleProperty, "IsCardExpanded");

            // Share action
            shareButton = new Button
            {
                Style = GetStyle("BlueButton"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Image = "shareLocker.png",
                WidthRequest = GetShareButtonWidth()
            };
            shareButton.SetBinding(Button.CommandProperty, new Binding("ParentBindingContext.ShareMyLockerCommand", source: this));
            shareButton.SetBinding(Button.CommandParameterProperty, ".");
            ApplyShimmer(shareButton);
            shareButton.SetValue(Skeleton.BackgroundColorProperty, shimmerColor);

            var actionStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { shareButton }
            };

            var actionGrid = new Grid { Children = { actionStack } };
            Grid.SetRow(actionGrid, 4);

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Margin = 0,
                BackgroundColor = Color.Transparent,
                Resources = new ResourceDictionary { { "stringToImage", stringToImage } },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { headerGrid, lockerGrid, locationGrid, sharedWithGrid, actionGrid }
            };

            var cardFrame = new Frame
            {
                Padding = 8,
                Margin = 16,
                CornerRadius = 4,
                BackgroundColor = Color.White,
                HasShadow = false,
                Content = contentGrid
            };
            ApplyShimmer(cardFrame);
            cardFrame.SetValue(Skeleton.IsParentProperty, true);
            cardFrame.SetValue(Skeleton.BackgroundColorProperty, Color.White);

            View = cardFrame;
        }

        private static void ApplyShimmer(BindableObject view)
        {
            view.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            view.SetValue(Skeleton.AnimationProperty, CreateFadeAnimation());
        }

        private static BaseAnimation CreateFadeAnimation()
        {
            var extension = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
            return ((IMarkupExtension<BaseAnimation>)extension).ProvideValue(null);
        }

        private static Style GetStyle(string key)
        {
            object value;
            // A missing application or key yields null, so the view keeps its default style.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            return null;
        }

        private static double GetShareButtonWidth()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                case Device.iOS:
                    return 40;
                case Device.UWP:
                    return 42;
                default:
                    // -1 leaves the width unrequested on other platforms.
                    return -1;
            }
        }
    }
}
