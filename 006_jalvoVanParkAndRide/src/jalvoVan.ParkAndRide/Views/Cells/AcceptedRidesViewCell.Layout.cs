/*
 * Builds an accepted-ride card in code, binding its text and visibility to the ride and its
 * buttons to ParentBindingContext commands.
 */
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptedRidesViewCell : Helpers.BaseTemplate
    {
        /// <summary>
        /// Styles and colors are looked up in Application.Current.Resources, so each named key must
        /// already exist when this runs.
        /// </summary>
        private void InitializeComponent()
        {
            Style AppStyle(string key) => (Style)Application.Current.Resources[key];
            Color AppColor(string key) => (Color)Application.Current.Resources[key];

            acceptedRideView = this;

            var carpoolImageConverter = new CarpoolImageConverter();
            var carpoolFrameColorConverter = new CarpoolFrameColorConverter();
            var stringToBoolConverter = new StringToBoolConverter();
            var dynamicButtonColorConverter = new DynamicButtonColorConverter();
            var carpoolLocationVisibilityConverter = new CarpoolLocationVisibilityConverter();
            var intToBoolConverter = new IntToBoolConverter();

            var resources = new ResourceDictionary
            {
                { "carpoolImageConverter", carpoolImageConverter },
                { "carpoolFrameColorConverter", carpoolFrameColorConverter },
                { "stringToBoolConverter", stringToBoolConverter },
                { "dynamicButtonColorConverter", dynamicButtonColorConverter },
                { "carpoolLocationVisibilityConverter", carpoolLocationVisibilityConverter },
                { "intToBoolConverter", intToBoolConverter },
                { "selectedBackground", 0 },
                { "selectedBorder", 1 },
                { "selectedText", 2 },
                { "pickupLocation", 0 },
                { "dropLocation", 1 },
                { "cancelRide", "Cancel Ride" }
            };

            var cardFrame = new ExtendedFrame
            {
                Margin = new Thickness(16, 12, 16, 4),
                Padding = new Thickness(8),
                CornerRadius = 5f,
                HasShadow = false,
                BackgroundColor = Device.RuntimePlatform == Device.UWP ? Color.White : Color.Default,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var content = new StackLayout
            {
                Margin = new Thickness(0),
                Resources = resources
            };

            // Header: role picture and ride title
            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var roleFrame = new Frame
            {
                Style = AppStyle("RoundedImageFrameStyle")
            };
            roleFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("RideAsDriver", converter: carpoolFrameColorConverter));

            var roleImage = new Image
            {
                Style = AppStyle("RoundedImageStyle")
            };
            roleImage.SetBinding(Image.SourceProperty, new Binding("RideAsDriver", converter: carpoolImageConverter));
            roleFrame.Content = roleImage;
            headerGrid.Children.Add(roleFrame);

            var titleLabel = new Label
            {
                Style = AppStyle("Font24_label_DarkBlack"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            headerGrid.Children.Add(titleLabel);

            content.Children.Add(headerGrid);

            // Pickup location
            var pickupGrid = new Grid
            {
                Margin = new Thickness(0, 16, 0, 0)
            };
            Grid.SetRow(pickupGrid, 1);
            Grid.SetColumn(pickupGrid, 0);
            pickupGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("CommuteFromLabel", converter: carpoolLocationVisibilityConverter, converterParameter: resources["pickupLocation"]));
            pickupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pickupGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pickupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            pickupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var pickupCaption = new Label
            {
                Text = "Pickup location",
                Style = AppStyle("Font14_label_Grey")
            };
            Grid.SetRow(pickupCaption, 0);
            Grid.SetColumn(pickupCaption, 0);
            pickupGrid.Children.Add(pickupCaption);

            var pickupTimeCaption = new Label
            {
                Style = AppStyle("Font14_label_Grey")
            };
            Grid.SetRow(pickupTimeCaption, 0);
            Grid.SetColumn(pickupTimeCaption, 1);
            pickupTimeCaption.SetBinding(Label.TextProperty, new Binding("PickupOrStartTimeLabel"));
            pickupGrid.Children.Add(pickupTimeCaption);

            var pickupLocationLabel = new Label
            {
                Style = AppStyle("Font14_label_Grey"),
                TextColor = AppColor("DarkBlackColor")
            };
            Grid.SetRow(pickupLocationLabel, 1);
            Grid.SetColumn(pickupLocationLabel, 0);
            pickupLocationLabel.SetBinding(Label.TextProperty, new Binding("Location"));
            pickupGrid.Children.Add(pickupLocationLabel);

            var pickupTimeLabel = new Label
            {
                Style = AppStyle("Font14_label_Grey"),
                TextColor = AppColor("DarkBlackColor")
            };
            Grid.SetRow(pickupTimeLabel, 1);
            Grid.SetColumn(pickupTimeLabel, 1);
            pickupTimeLabel.SetBinding(Label.TextProperty, new Binding("PickupTimeUIDisplay"));
            pickupGrid.Children.Add(pickupTimeLabel);

            content.Children.Add(pickupGrid);

            // Drop location
            var dropGrid = new Grid
            {
                Margin = new Thickness(0, 16, 0, 0)
            };
            Grid.SetRow(dropGrid, 1);
            Grid.SetColumn(dropGrid, 0);
            dropGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("CommuteFromLabel", converter: carpoolLocationVisibilityConverter, converterParameter: resources["dropLocation"]));
            dropGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dropGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dropGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            dropGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var dropCaption = new Label
            {
                Text = AppResources.DropLocation,
                Style = AppStyle("Font14_label_Grey")
            };
            Grid.SetRow(dropCaption, 0);
            Grid.SetColumn(dropCaption, 0);
            dropGrid.Children.Add(dropCaption);

            var dropTimeCaption = new Label
            {
                Style = AppStyle("Font14_label_Grey")
            };
            Grid.SetRow(dropTimeCaption, 0);
            Grid.SetColumn(dropTimeCaption, 1);
            dropTimeCaption.SetBinding(Label.TextProperty, new Binding("PickupOrStartTimeLabel"));
            dropGrid.Children.Add(dropTimeCaption);

            var dropLocationLabel = new Label
            {
                Style = AppStyle("Font14_label_Grey"),
                TextColor = AppColor("DarkBlackColor")
            };
            Grid.SetRow(dropLocationLabel, 1);
            Grid.SetColumn(dropLocationLabel, 0);
            dropLocationLabel.SetBinding(Label.TextProperty, new Binding("Location"));
            dropGrid.Children.Add(dropLocationLabel);

            var dropTimeLabel = new Label
            {
                Style = AppStyle("Font14_label_Grey"),
                TextColor = AppColor("DarkBlackColor")
            };
            Grid.SetRow(dropTimeLabel, 1);
            Grid.SetColumn(dropTimeLabel, 1);
            dropTimeLabel.SetBinding(Label.TextProperty, new Binding("PickupTimeUIDisplay"));
            dropGrid.Children.Add(dropTimeLabel);

            content.Children.Add(dropGrid);

            // Actions: chat, call and cancel
            var actionsGrid = new Grid
            {
                Margin = new Thickness(0, 16, 5, 16)
            };
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var contactPanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(contactPanel, 0);

            var chatImage = new Image
            {
                Source = "commute_chat",
                Margin = new Thickness(5, 0, 0, 0),
                IsVisible = true
            };
            var chatTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            chatTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext.UserChatPassengerCommand", source: this));
            chatTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            chatImage.GestureRecognizers.Add(chatTap);
            contactPanel.Children.Add(chatImage);

            var callImage = new Image
            {
                Source = "commute_call",
                Margin = new Thickness(5, 0, 0, 0),
                IsVisible = Device.RuntimePlatform == Device.Android
            };
            var callTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            callTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext.UserCallPassengerCommand", source: this));
            callTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            callImage.GestureRecognizers.Add(callTap);
            contactPanel.Children.Add(callImage);

            actionsGrid.Children.Add(contactPanel);

            var cancelPanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(cancelPanel, 1);

            var cancelRideButton = new Button
            {
                Style = AppStyle("BasicButtonStyle"),
                Text = AppResources.CancelText
            };
            cancelRideButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("AcceptVisibility", BindingMode.TwoWay));
            cancelRideButton.SetBinding(Button.CommandProperty, new Binding("ParentBindingContext.CancelRideCommand", source: this));
            cancelRideButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            cancelPanel.Children.Add(cancelRideButton);

            actionsGrid.Children.Add(cancelPanel);

            content.Children.Add(actionsGrid);

            // Cancellation reasons
            var separator = new BoxView
            {
                Margin = new Thickness(0, 16, 0, 0),
                HeightRequest = 0.5,
                BackgroundColor = AppColor("GreyColor"),
                HorizontalOptions = LayoutOptions.Fill
            };
            separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRejectLayoutVisible", BindingMode.TwoWay));
            content.Children.Add(separator);

            var rejectPanel = new StackLayout
            {
                Margin = new Thickness(0, 16, 0, 0)
            };
            Grid.SetRow(rejectPanel, 1);
            rejectPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRejectLayoutVisible", BindingMode.TwoWay));

            var rejectTitleLabel = new Label
            {
                Margin = new Thickness(0),
                Style = AppStyle("Font16_label_DarkBlack_regulr"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = AppColor("DarkBlackColor")
            };
            rejectTitleLabel.SetBinding(Label.TextProperty, new Binding("RejectTitle", BindingMode.TwoWay));
            rejectPanel.Children.Add(rejectTitleLabel);

            var rejectReasons = new FlexRepeater();
            rejectReasons.SetValue(FlexLayout.WrapProperty, FlexWrap.Wrap);
            rejectReasons.SetValue(FlexLayout.JustifyContentProperty, FlexJustify.Start);
            rejectReasons.SetValue(FlexLayout.AlignItemsProperty, FlexAlignItems.Start);
            rejectReasons.SetBinding(FlexRepeater.ItemsSourceProperty, new Binding("RejectReasonDetails", BindingMode.TwoWay));
            rejectReasons.SetValue(FlexRepeater.ItemTemplateProperty, new DataTemplate(LoadDataTemplate));
            rejectPanel.Children.Add(rejectReasons);

            content.Children.Add(rejectPanel);

            var rejectActionsGrid = new Grid
            {
                Margin = new Thickness(-50, 16, 5, 16)
            };
            rejectActionsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRejectLayoutVisible", BindingMode.TwoWay));
            rejectActionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var rejectButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(rejectButtons, 1);

            var closeCancelButton = new Button
            {
                Style = AppStyle("BasicButtonStyle"),
                Text = AppResources.CancelText
            };
            closeCancelButton.SetBinding(Button.CommandProperty, new Binding("ParentBindingContext.CloseCancelCommand", source: this));
            closeCancelButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            rejectButtons.Children.Add(closeCancelButton);

            var submitCancelButton = new Button
            {
                Text = AppResources.SubmitText,
                Style = AppStyle("ButtonBlueStyle")
            };
            submitCancelButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSubmitEnable", BindingMode.TwoWay));
            submitCancelButton.SetBinding(Button.CommandProperty, new Binding("ParentBindingContext.SubmitCancelCommand", source: this));
            submitCancelButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            rejectButtons.Children.Add(submitCancelButton);

            rejectActionsGrid.Children.Add(rejectButtons);

            content.Children.Add(rejectActionsGrid);

            cardFrame.Content = content;
            View = cardFrame;
        }
    }
}
