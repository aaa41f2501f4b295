/*
 * Builds in code the list cell for one upcoming appointment: a two-column card with a coloured
 * status column and a details column. Most labels and visibility flags bind to properties of the
 * row's own binding context. The button commands instead bind through PageCommandBinding to
 * commands on the page's BindingContext and pass the row item as the parameter. Elements bound to
 * ShowShimmer show a grey fade placeholder while the row is busy. OnPlatformValue supplies
 * per-platform sizes, and the finished card is wrapped in a Frame, a ContentView and an
 * ExtendedViewCellCore.
 */
using System;
using jalvoVan.Core;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views.AppointmentTabs
{
    public partial class UpcomingAppointments : ContentPage
    {
        /// <summary>
        /// Only iOS and UWP are matched by name, so Android and any other platform string fall
        /// through to the first argument. For example, OnPlatformValue(14d, 14d, 16d) yields 16 on
        /// UWP and 14 on both Android and iOS.
        /// </summary>
        private static T OnPlatformValue<T>(T android, T iOS, T uwp)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.UWP:
                    return uwp;
                default:
                    return android;
            }
        }

        /// <summary>
        /// IsBusy is bound rather than set, so each row's shimmer follows that row's own
        /// ShowShimmer value. The fade animation comes from calling the markup extension's
        /// ProvideValue directly with a null service provider, because no XAML parser is involved
        /// here. The placeholder colour is 187/255 ≈ 0.733 on each of red, green and blue with
        /// alpha 1, an opaque grey.
        /// </summary>
        private static void ApplySkeleton(BindableObject view)
        {
            view.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            view.SetValue(Skeleton.AnimationProperty,
                ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null));
            view.SetValue(Skeleton.BackgroundColorProperty, new Color(187.0 / 255.0, 187.0 / 255.0, 187.0 / 255.0, 1.0));
        }

        /// <summary>
        /// Setting the source makes the path resolve against upcomingAppointmentsPage instead of
        /// the cell's row item. That is why callers prefix their paths with BindingContext, which
        /// reaches the page's view model from inside a row.
        /// </summary>
        private Binding PageCommandBinding(string path)
        {
            return new Binding(path, source: upcomingAppointmentsPage);
        }

        /// <summary>
        /// Every call creates a new set of controls, so no two cells share a view instance. Each
        /// FindResource result is cast directly, so every resource key used here must hold a value
        /// of the cast type.
        /// </summary>
        private object LoadDataTemplate()
        {
            var status = new Label
            {
                StyleId = "status",
                Style = (Style)FindResource("Font14_label_DarkBlack_regulr"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 8)
            };
            status.SetBinding(Label.TextProperty, "AppointmentStatus");
            ApplySkeleton(status);

            var time = new Label
            {
                Style = (Style)FindResource("Font20_DarkBlack_Reglr"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 8)
            };
            // The time text comes from dateConverter with the "Time" parameter. Through
            // inverseBool, the label is hidden whenever IsDailySchedule is true.
            time.SetBinding(Label.TextProperty, new Binding("AppointmentDate",
                converter: (IValueConverter)FindResource("dateConverter"), converterParameter: "Time"));
            time.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDailySchedule",
                converter: (IValueConverter)FindResource("inverseBool")));
            ApplySkeleton(time);

            // The negative vertical margin offsets the 8-unit margin on the time label, drawing
            // the date up beneath it.
            var date = new Label
            {
                Style = (Style)FindResource("Font14_label_DarkBlack_regulr"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, -8)
            };
            date.SetBinding(Label.TextProperty, new Binding("AppointmentDate",
                converter: (IValueConverter)FindResource("dateConverter"), converterParameter: "DMY"));
            ApplySkeleton(date);

            var statusIcon = new Image
            {
                WidthRequest = 64,
                HeightRequest = 64,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 8, 0, 8)
            };
            statusIcon.SetBinding(Image.SourceProperty, "StatusIcon");
            // Hide is set instead of calling ApplySkeleton, so while ShowShimmer is true the icon
            // is hidden rather than drawn as a grey block.
            statusIcon.SetValue(Skeleton.HideProperty, true);
            statusIcon.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");

            var statusLayout = new StackLayout
            {
                Padding = new Thickness(8, 16, 8, 16),
                Margin = new Thickness(0, -8, 0, -2),
                Spacing = 0
            };
            Grid.SetColumn(statusLayout, 0);
            // The background of the whole status column comes from the row's StatusTextColor
            // value.
            statusLayout.SetBinding(VisualElement.BackgroundColorProperty, "StatusTextColor");
            // The order of these Add calls is the top-to-bottom order of the status column.
            statusLayout.Children.Add(status);
            statusLayout.Children.Add(time);
            statusLayout.Children.Add(date);
            statusLayout.Children.Add(statusIcon);

            var serviceCategory = new Label
            {
                Style = (Style)FindResource("Font14_label_DarkBlack_regulr")
            };
            serviceCategory.SetBinding(Label.TextProperty, "ServiceCategoryName");
            // CategoryVisibility alone decides whether the category line takes up space in the
            // details column.
            serviceCategory.SetBinding(VisualElement.IsVisibleProperty, "CategoryVisibility");
            ApplySkeleton(serviceCategory);

            var offer = new Label
            {
                Style = (Style)FindResource("Font16_label_DarkBlack_regulr"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 8)
            };
            offer.SetBinding(Label.TextProperty, "OfferName");
            ApplySkeleton(offer);

            var duration = new Label
            {
                Style = (Style)FindResource("Font14_label_DarkBlack_regulr"),
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, -8)
            };
            // No skeleton is applied to duration, so it keeps its normal look while the rest of
            // the row shimmers.
            duration.SetBinding(Label.TextProperty, "AppointmentDuration");

            var cancelRemark = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)FindResource("DarkBlackColor"),
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 16),
                FontSize = OnPlatformValue(14d, 14d, 16d)
            };
            cancelRemark.SetBinding(Label.TextProperty, "CancellationRemark");
            cancelRemark.SetBinding(VisualElement.IsVisibleProperty, "IsCancelRemarkVisible");
            ApplySkeleton(cancelRemark);

            // The currency symbol is assigned once, when the template is built, rather than bound.
            // A later change to CoreAppData.CurrencySymbol does not reach cells that already
            // exist.
            var currencySpan = new Span
            {
                FontFamily = (string)FindResource("IntelRegularFont"),
                Text = CoreAppData.CurrencySymbol,
                FontSize = OnPlatformValue(14d, 14d, 16d)
            };
            var priceSpan = new Span
            {
                FontFamily = (string)FindResource("IntelRegularFont"),
                FontSize = OnPlatformValue(24d, 24d, 26d)
            };
            // Only the amount span is bound, so the price reads as the fixed symbol followed by
            // OfferingPrice. Each span sets its own size, making the amount larger than the
            // symbol.
            priceSpan.SetBinding(Span.TextProperty, "OfferingPrice");

            var price = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)FindResource("DarkBlackColor"),
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 16),
                HeightRequest = 50,
                FontSize = OnPlatformValue(14d, 14d, 16d),
                FormattedText = new FormattedString
                {
                    Spans = { currencySpan, priceSpan }
                }
            };
            price.SetBinding(VisualElement.IsVisibleProperty, "IsPriceVisible");
            ApplySkeleton(price);

            var cancel = new Button
            {
                StyleId = "cancel",
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = (Color)FindResource("LightGreyColor"),
                FontFamily = (string)FindResource("IntelRegularFont"),
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = AppResources.CancelText,
                Padding = new Thickness(0),
                TextColor = (Color)FindResource("DarkBlackColor"),
                WidthRequest = 75,
                Margin = new Thickness(0, -2),
                FontSize = OnPlatformValue(14d, 14d, 16d),
                CornerRadius = OnPlatformValue(4, 4, 6)
            };
            // The command lives on the page's view model, while the parameter "." is the row item
            // itself. This lets one command serve every row.
            cancel.SetBinding(Button.CommandProperty, PageCommandBinding("BindingContext.CancelUpcomingAppointmentCommand"));
            cancel.SetBinding(Button.CommandParameterProperty, ".");
            cancel.SetBinding(VisualElement.IsVisibleProperty, "IsCancelVisible");
            // Hide is false here, in contrast to the status icon, so the button is not hidden by
            // the skeleton while the row is busy.
            cancel.SetValue(Skeleton.HideProperty, false);
            cancel.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");

            var call = new Button
            {
                StyleId = "call",
                VerticalOptions = LayoutOptions.EndAndExpand,
                CornerRadius = 30,
                BackgroundColor = Color.Transparent,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 60
            };
            call.SetBinding(Button.CommandProperty, PageCommandBinding("BindingContext.CallAppointmentCommand"));
            call.SetBinding(Button.CommandParameterProperty, ".");
            call.SetBinding(VisualElement.IsVisibleProperty, "IsCallVisible");
            // The call button has no text. The file name is passed through
            // FileImageSourceConverter to give the button its image.
            call.SetValue(Button.ImageProperty, new FileImageSourceConverter().ConvertFromInvariantString("Services_Overview_Call.png"));

            // The caption text is a fixed string, not taken from AppResources like the cancel
            // button text.
            var rescheduledCaption = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = (Color)FindResource("GreyColor"),
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 16, 0, 0),
                Text = "Rescheduled time: ",
                FontSize = OnPlatformValue(14d, 14d, 16d)
            };

            var rescheduledTime = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = (Color)FindResource("DarkBlackColor"),
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0),
                FontSize = OnPlatformValue(14d, 14d, 16d)
            };
            // The "DMYTime" converter parameter selects the date-and-time format for the proposed
            // new time.
            rescheduledTime.SetBinding(Label.TextProperty, new Binding("RescheduledTime",
                converter: (IValueConverter)FindResource("dateConverter"), converterParameter: "DMYTime"));

            var reject = new Button
            {
                Text = "Reject",
                MinimumWidthRequest = 100,
                Style = (Style)FindResource("LightGreyButton"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = OnPlatformValue(80d, 80d, 100d)
            };
            // Reject and accept both pass the row item to separate page-level commands for
            // answering a reschedule.
            reject.SetBinding(Button.CommandProperty, PageCommandBinding("BindingContext.ResRejectAppointmentCommand"));
            reject.SetBinding(Button.CommandParameterProperty, ".");

            var accept = new Button
            {
                Text = "Accept",
                MinimumWidthRequest = 100,
                Style = (Style)FindResource("BlueButton"),
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = OnPlatformValue(80d, 80d, 100d)
            };
            accept.SetBinding(Button.CommandProperty, PageCommandBinding("BindingContext.ResApproveAppointmentCommand"));
            accept.SetBinding(Button.CommandParameterProperty, ".");

            var responseLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 8, 0, 0)
            };
            responseLayout.Children.Add(reject);
            responseLayout.Children.Add(accept);

            var rescheduledLayout = new StackLayout();
            // The block's visibility follows VendorRescheduled. Because the binding is TwoWay, any
            // change to IsVisible made on the view side is also written back to that property.
            // Hide is set so the block is not shown as a placeholder while loading.
            rescheduledLayout.SetBinding(VisualElement.IsVisibleProperty, "VendorRescheduled", BindingMode.TwoWay);
            rescheduledLayout.SetValue(Skeleton.HideProperty, true);
            rescheduledLayout.Children.Add(rescheduledCaption);
            rescheduledLayout.Children.Add(rescheduledTime);
            rescheduledLayout.Children.Add(responseLayout);

            // The negative top margin pulls the details column up by 8 units. The padding mirrors
            // the status column's vertical padding of 16.
            var detailsLayout = new StackLayout
            {
                Margin = new Thickness(0, -8, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(0, 16, 8, 16)
            };
            // The column index is attached here. Adding the layout to the grid's Children later
            // places it by this value, not by the order of the Add calls.
            Grid.SetColumn(detailsLayout, 1);
            detailsLayout.Children.Add(serviceCategory);
            detailsLayout.Children.Add(offer);
            detailsLayout.Children.Add(duration);
            detailsLayout.Children.Add(cancelRemark);
            detailsLayout.Children.Add(price);
            detailsLayout.Children.Add(cancel);
            detailsLayout.Children.Add(call);
            detailsLayout.Children.Add(rescheduledLayout);

            var grid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0)
            };
            // Star sizing splits the width 0.5 to 1, that is 1:2. For example, 300 units of width
            // gives about 100 for the status column and 200 for the details column, before any
            // column spacing.
            grid.ColumnDefinitions.Add(new ColumnDefinition
                { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("0.5*") });
            grid.ColumnDefinitions.Add(new ColumnDefinition
                { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
            grid.Children.Add(statusLayout);
            grid.Children.Add(detailsLayout);

            var cardLayout = new StackLayout
            {
                Padding = new Thickness(0, 8, 0, 0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            cardLayout.Children.Add(grid);

            // IsClippedToBounds keeps children that extend past the frame, such as the status
            // column with its negative margins and bound background, inside the rounded 4-unit
            // corners.
            var frame = new Frame
            {
                Margin = new Thickness(16, 8, 16, 8),
                Padding = new Thickness(0),
                CornerRadius = 4f,
                HasShadow = false,
                BackgroundColor = (Color)FindResource("WhiteColor"),
                IsClippedToBounds = true,
                Content = cardLayout
            };

            var contentView = new ContentView
            {
                Content = frame
            };

            // The selected background is set to the same white resource as the frame's background.
            var cell = new ExtendedViewCellCore
            {
                SelectedBackgroundColor = (Color)FindResource("WhiteColor")
            };

            // The scope is attached to the cell, so lookups by the names "status", "cancel" and
            // "call" resolve within this cell's own controls. Those are the same names set as
            // StyleId on them.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("status", status);
            ((INameScope)nameScope).RegisterName("cancel", cancel);
            ((INameScope)nameScope).RegisterName("call", call);

            // The cell's View must be set before it is returned. Without it, the cell would carry
            // none of the controls built above.
            cell.View = contentView;
            return cell;
        }
    }
}
