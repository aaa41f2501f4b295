/*
 * Builds, in code, the list cell that shows one past appointment: a white frame holding a
 * two-column grid, with time, date and a history icon on a dark left column, and category, offer,
 * duration, price and action controls on the right. Item data reaches the controls through
 * bindings on the cell's binding context, while the like, feedback and book-again actions bind to
 * commands on the binding context of an element named "previousPagePage". Styles, colours, fonts
 * and converters come from FindResource, and that element comes from FindByName. Both search the
 * parentValues sequence and throw when nothing matches.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using jalvoVan.Core;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;

namespace jalvoVan.Services.Views.AppointmentTabs
{
    public partial class PreviousAppointments : ContentPage
    {
        private sealed partial class AppointmentCellTemplate
        {
            /// <summary>
            /// Builds a new, independent control tree on each call. Any resource key or the page
            /// name that cannot be resolved throws KeyNotFoundException partway through building.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ExtendedViewCellCore();
                // Each cell gets its own name scope, so "likesImage" registered in one cell does
                // not clash with the same name in the other cells of the list.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                // The button is created and registered before anything else. Its look and bindings
                // are set later, in the actions row.
                var likesButton = new Button();
                nameScope.RegisterName("likesImage", likesButton);
                // StyleId takes the registered name only when nothing has set it yet.
                if (likesButton.StyleId == null)
                {
                    likesButton.StyleId = "likesImage";
                }

                // The selected background uses the same "WhiteColor" resource as the frame, so a
                // selected row keeps the frame's colour.
                cell.SelectedBackgroundColor = (Color)FindResource("WhiteColor");

                var contentView = new ContentView();

                var frame = new Frame
                {
                    Margin = new Thickness(16.0, 8.0, 16.0, 8.0),
                    Padding = new Thickness(0.0),
                    CornerRadius = 4f,
                    HasShadow = false,
                    BackgroundColor = (Color)FindResource("WhiteColor"),
                    IsClippedToBounds = true
                };

                var outerStack = new StackLayout
                {
                    Padding = new Thickness(0.0, 8.0, 0.0, 0.0),
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var grid = new Grid
                {
                    Margin = new Thickness(0.0, 0.0, 0.0, 0.0)
                };
                // Star widths 0.5 and 1 split the width one third to two thirds. For example, 300
                // units gives the left column 100 and the right column 200.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Left column: time, date and history icon
                var dateStack = new StackLayout
                {
                    Padding = new Thickness(8.0, 16.0, 8.0, 16.0),
                    Margin = new Thickness(0.0, -8.0, 0.0, -2.0),
                    Spacing = 0.0,
                    BackgroundColor = (Color)FindResource("TooDarkBlueColor")
                };
                // The -8 top margin on the left column cancels the outer stack's 8-unit top
                // padding, so the dark background reaches the top edge of the frame.
                Grid.SetColumn(dateStack, 0);
                // The column itself and each label on it get the shimmer binding, so each one
                // shimmers while ShowShimmer is set.
                ApplySkeleton(dateStack);

                var timeLabel = new Label
                {
                    Style = (Style)FindResource("Font20_label_White"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                // The same AppointmentDate value feeds both labels. The converter parameter "Time"
                // here and "DMY" on the date label select which text the converter returns.
                timeLabel.SetBinding(Label.TextProperty, new Binding("AppointmentDate", converter: (IValueConverter)FindResource("dateConverter"), converterParameter: "Time"));
                timeLabel.VerticalTextAlignment = TextAlignment.Start;
                timeLabel.Margin = new Thickness(0.0, 25.0, 0.0, 0.0);
                // The time is hidden for daily-schedule items, because inverseBool turns
                // IsDailySchedule true into IsVisible false.
                timeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDailySchedule", converter: (IValueConverter)FindResource("inverseBool")));
                ApplySkeleton(timeLabel);
                dateStack.Children.Add(timeLabel);

                var dateLabel = new Label
                {
                    Style = (Style)FindResource("Font14_label_White"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                dateLabel.SetBinding(Label.TextProperty, new Binding("AppointmentDate", converter: (IValueConverter)FindResource("dateConverter"), converterParameter: "DMY"));
                dateLabel.VerticalTextAlignment = TextAlignment.Start;
                dateLabel.Margin = new Thickness(0.0, 0.0);
                ApplySkeleton(dateLabel);
                dateStack.Children.Add(dateLabel);

                var historyImage = new Image
                {
                    Source = ImageSource.FromFile("history_icon.png"),
                    WidthRequest = 64.0,
                    Margin = new Thickness(0.0, 8.0, 0.0, 0.0),
                    HeightRequest = 64.0,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The icon is not passed to ApplySkeleton and has no bindings, so its image and
                // size stay fixed for every item.
                dateStack.Children.Add(historyImage);
                grid.Children.Add(dateStack);

                // Right column: details, price and actions
                var detailsStack = new StackLayout
                {
                    Margin = new Thickness(0.0, -8.0, 0.0, 0.0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0.0,
                    Padding = new Thickness(0.0, 16.0, 8.0, 16.0)
                };
                Grid.SetColumn(detailsStack, 1);

                var categoryLabel = new Label();
                categoryLabel.SetBinding(Label.TextProperty, "ServiceCategoryName");
                // IsVisible binds straight to CategoryVisibility with no converter.
                categoryLabel.SetBinding(VisualElement.IsVisibleProperty, "CategoryVisibility");
                categoryLabel.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                detailsStack.Children.Add(categoryLabel);

                var offerLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start
                };
                offerLabel.SetBinding(Label.TextProperty, "OfferName");
                offerLabel.Style = (Style)FindResource("Font16_label_DarkBlack_regulr");
                offerLabel.Margin = new Thickness(0.0, 8.0);
                ApplySkeleton(offerLabel);
                detailsStack.Children.Add(offerLabel);

                var durationLabel = new Label();
                durationLabel.SetBinding(Label.TextProperty, "AppointmentDuration");
                durationLabel.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                durationLabel.HorizontalTextAlignment = TextAlignment.Start;
                // A vertical margin of -8 pulls the duration up into the offer label's 8-unit
                // bottom margin, which keeps the two lines close together.
                durationLabel.Margin = new Thickness(0.0, -8.0);
                detailsStack.Children.Add(durationLabel);

                var priceLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = (Color)FindResource("DarkBlackColor"),
                    VerticalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(0.0, 16.0)
                };
                priceLabel.SetBinding(VisualElement.IsVisibleProperty, "IsPriceVisible");
                ApplySkeleton(priceLabel);
                // PlatformValue picks the second argument only on UWP, so the price is 14 on other
                // platforms and 16 on UWP.
                priceLabel.FontSize = PlatformValue(14, 16);

                // The price is made of two spans. The currency symbol is set once, when the cell
                // is built, and the amount is bound, so only the number changes per item. On
                // mobile the symbol is 14 and the amount is 24.
                var priceText = new FormattedString();
                var currencySpan = new Span
                {
                    FontFamily = (string)FindResource("IntelRegularFont"),
                    Text = CoreAppData.CurrencySymbol,
                    FontSize = PlatformValue(14, 16)
                };
                priceText.Spans.Add(currencySpan);

                var amountSpan = new Span
                {
                    FontFamily = (string)FindResource("IntelRegularFont")
                };
                amountSpan.SetBinding(Span.TextProperty, "OfferingPrice");
                amountSpan.FontSize = PlatformValue(24, 26);
                priceText.Spans.Add(amountSpan);

                priceLabel.FormattedText = priceText;
                detailsStack.Children.Add(priceLabel);

                var actionsStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The page element is looked up once for the whole template. Every command binding
                // below uses it as its source, so "BindingContext.X" reads the command from that
                // element's view model rather than from the appointment item.
                object page = FindByName("previousPagePage");

                likesButton.BackgroundColor = Color.Transparent;
                likesButton.SetBinding(Button.ImageProperty, "LikesImage");
                likesButton.Padding = new Thickness(0.0);
                likesButton.WidthRequest = PlatformValue(20, 30);
                likesButton.HeightRequest = PlatformValue(20, 30);
                likesButton.HorizontalOptions = LayoutOptions.Start;
                // Button width and height above are 20 on mobile and 30 on UWP, the same sizes as
                // the feedback image.
                likesButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.LikeCommand", source: page));
                // The like command receives the button itself, not the item. The command can still
                // reach the appointment through the button's ClassId, which is bound to
                // AppointmentId.
                likesButton.SetBinding(Button.CommandParameterProperty, new Binding(".", source: likesButton));
                likesButton.SetBinding(Element.ClassIdProperty, "AppointmentId");
                likesButton.SetBinding(VisualElement.IsEnabledProperty, "LikesEnabled");
                // TwoWay lets a change to the button's IsVisible be written back to the item's
                // IsLikeVisible.
                likesButton.SetBinding(VisualElement.IsVisibleProperty, "IsLikeVisible", BindingMode.TwoWay);
                actionsStack.Children.Add(likesButton);

                var feedbackImage = new Image();
                feedbackImage.SetBinding(Image.SourceProperty, "IsGiveFeedbackImage");
                feedbackImage.WidthRequest = PlatformValue(20, 30);
                feedbackImage.HeightRequest = PlatformValue(20, 30);
                feedbackImage.HorizontalOptions = LayoutOptions.Start;
                feedbackImage.SetBinding(VisualElement.IsVisibleProperty, "IsChatVisible", BindingMode.TwoWay);

                var feedbackTap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                feedbackTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PostFeedbackCommand", source: page));
                // "." with no source is the cell's own binding context, so the feedback command
                // receives the appointment item.
                feedbackTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                feedbackImage.GestureRecognizers.Add(feedbackTap);
                actionsStack.Children.Add(feedbackImage);

                var bookAgainButton = new Button
                {
                    BackgroundColor = (Color)FindResource("SkyBlueColor"),
                    HeightRequest = 36.0,
                    Padding = new Thickness(0.0)
                };
                bookAgainButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ShowRepeatCommand", source: page));
                // As with feedback, the book-again command receives the appointment item as its
                // parameter.
                bookAgainButton.SetBinding(Button.CommandParameterProperty, ".");
                bookAgainButton.CornerRadius = 5;
                bookAgainButton.FontFamily = (string)FindResource("IntelRegularFont");
                bookAgainButton.HorizontalOptions = LayoutOptions.EndAndExpand;
                bookAgainButton.Text = AppResources.BookAgainText;
                bookAgainButton.TextColor = (Color)FindResource("WhiteColor");
                bookAgainButton.VerticalOptions = LayoutOptions.Center;
                bookAgainButton.WidthRequest = 110.0;
                // The button starts hidden, and no binding is set on its IsVisible.
                bookAgainButton.IsVisible = false;
                bookAgainButton.FontSize = PlatformValue(14, 16);
                actionsStack.Children.Add(bookAgainButton);

                // The nesting below must run in this order: actions into details, details into the
                // grid, grid into the outer stack, stack into the frame, frame into the content
                // view, and the content view into the cell.
                detailsStack.Children.Add(actionsStack);
                grid.Children.Add(detailsStack);
                outerStack.Children.Add(grid);
                frame.Content = outerStack;
                contentView.Content = frame;
                cell.View = contentView;
                return cell;
            }

            /// <summary>
            /// Gives a view the skeleton placeholder: busy state bound to the item's ShowShimmer, a
            /// fade animation and a placeholder background. The method is static and keeps no state
            /// between calls.
            /// </summary>
            private static void ApplySkeleton(BindableObject view)
            {
                view.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                // The markup extension is run directly, with no service provider, to obtain a fade
                // animation for this view.
                var animation = ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
                view.SetValue(Skeleton.AnimationProperty, animation);
                // Equal red, green and blue components of about 0.733 with alpha 1 give an opaque
                // grey.
                view.SetValue(Skeleton.BackgroundColorProperty, new Color(0.733333349227905, 0.733333349227905, 0.733333349227905, 1.0));
            }

            private static double PlatformValue(double mobile, double uwp)
            {
                // For example, PlatformValue(24, 26) returns 26 on UWP and 24 on Android or iOS.
                return Device.RuntimePlatform == Device.UWP ? uwp : mobile;
            }

            /// <summary>
            /// Walks parentValues in order and returns the first match from a provider whose
            /// resources already exist. Providers that have not created their resources are
            /// skipped. If no parent has the key, the application's resources are tried, and a
            /// missing key in all of them throws rather than returning null.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }

                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                {
                    return appValue;
                }

                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }

            /// <summary>
            /// Walks parentValues in order and returns the first non-null match from any bindable
            /// parent's name scope. Parents that are not bindable, or that have no scope, are
            /// skipped. If no parent has the name, it throws instead of returning null.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        INameScope scope = NameScope.GetNameScope(bindable);
                        object found = scope?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }

                throw new KeyNotFoundException("Can not find the object referenced by " + name);
            }
        }
    }
}
