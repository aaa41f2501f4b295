/*
 * Builds the booking page's visual tree in code and binds it to view-model properties such as
 * PageTitle, UserPhone and PersonalNote. The IsEventBooking binding picks what is shown: when it
 * is false, the appointment form and price footer appear, and when it is true, the event-date list
 * appears. The helpers below look up resources and choose per-platform values.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using jalvoVan.Core;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Converters;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Controls;

#nullable disable
namespace jalvoVan.Services.Views
{
    public partial class BookAppointmentPage : ContentPage
    {
        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);

            editor = new ScrollEditor();
            editorCharacters = new Label();
            eventTimeTable = new CustomListView();

            RegisterElementName(nameScope, "bookAppointentPage", this);
            RegisterElementName(nameScope, "editor", editor);
            RegisterElementName(nameScope, "editorCharacters", editorCharacters);
            RegisterElementName(nameScope, "eventTimeTable", eventTimeTable);
            bookAppointentPage = this;

            Resources = new ResourceDictionary
            {
                { "inverseBool", new BooleanInverseConverter() },
                { "dateConverter", new DateConverter() }
            };

            this.SetBinding(Page.TitleProperty, "PageTitle");

            var doneItem = new ToolbarItem { Icon = "Check_Icon.png" };
            doneItem.SetBinding(MenuItem.CommandProperty, "BookAppointmentDoneCommand");
            ToolbarItems.Add(doneItem);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var mainLayout = new StackLayout();
            mainLayout.SetBinding(VisualElement.IsVisibleProperty, "IsFrameVisible");
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var scrollContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var requestFrame = new ExtendedFrame
            {
                HasShadow = false,
                Margin = new Thickness(16),
                Padding = new Thickness(0, 5),
                CornerRadius = 4f,
                BackgroundColor = FindResource<Color>("WhiteColor")
            };
            AbsoluteLayout.SetLayoutBounds(requestFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(requestFrame, AbsoluteLayoutFlags.All);

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(16, 10, 16, 10),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);

            var requestLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = FindResource<Style>("Font14_DarkGrey_Reglr")
            };
            requestLabel.SetBinding(Label.TextProperty, "RequestText");
            contentLayout.Children.Add(requestLabel);

            var offeringNameLabel = new Label
            {
                Margin = new Thickness(0, 8, 0, 8),
                HorizontalOptions = LayoutOptions.Start,
                Style = FindResource<Style>("Font14_label_DarkBlue")
            };
            offeringNameLabel.SetBinding(Label.TextProperty, "OfferingName");
            contentLayout.Children.Add(offeringNameLabel);

            // Appointment details, shown for regular (non-event) bookings
            var appointmentLayout = new StackLayout();
            appointmentLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsEventBooking", converter: FindResource<IValueConverter>("inverseBool")));

            var durationLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Margin = new Thickness(0, -4, 0, 0)
            };

            var clockImage = new Image
            {
                Source = "clock_circular_icon.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = PlatformValue(16d, 16d, 20d),
                HeightRequest = PlatformValue(16d, 16d, 20d)
            };
            durationLayout.Children.Add(clockImage);

            var durationLabel = new Label
            {
                Style = FindResource<Style>("Font14_label_Grey"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            durationLabel.SetBinding(Label.TextProperty, "OfferingDuration");
            durationLayout.Children.Add(durationLabel);
            appointmentLayout.Children.Add(durationLayout);

            var dateTimeLabel = new Label
            {
                FontFamily = FindResource<string>("IntelRegularFont"),
                Style = FindResource<Style>("Font14_label_Grey"),
                Margin = new Thickness(0, 8, 0, 0)
            };
            dateTimeLabel.SetBinding(Label.TextProperty, "DateTimeLabel");
            appointmentLayout.Children.Add(dateTimeLabel);

            var appointmentDateLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, -10)
            };

            var editDateTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            editDateTap.SetBinding(TapGestureRecognizer.CommandProperty, "EditDateAndTimeCommand");
            appointmentDateLayout.GestureRecognizers.Add(editDateTap);

            var appointmentDateLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Style = FindResource<Style>("Font16_label_DarkBlack_regulr")
            };
            appointmentDateLabel.SetBinding(Label.TextProperty, "BookAppointmentDate");
            appointmentDateLayout.Children.Add(appointmentDateLabel);
            appointmentLayout.Children.Add(appointmentDateLayout);

            var dateSeparator = new BoxView
            {
                Margin = new Thickness(0, 5, 0, 0),
                BackgroundColor = FindResource<Color>("GreyColor"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            appointmentLayout.Children.Add(dateSeparator);

            var phoneHintLabel = new Label
            {
                FontFamily = FindResource<string>("IntelRegularFont"),
                Style = FindResource<Style>("Font14_label_Grey"),
                Text = "Provide your Mobile number that helps us to reach you",
                Margin = new Thickness(0, 4, 0, 0)
            };
            appointmentLayout.Children.Add(phoneHintLabel);

            var phoneEditor = new ScrollEditor
            {
                Style = FindResource<Style>("Font16_label_DarkBlack_regulr"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Telephone,
                MaxLength = 15,
                Margin = new Thickness(0)
            };
            phoneEditor.SetBinding(Editor.TextProperty, "UserPhone");
            appointmentLayout.Children.Add(phoneEditor);

            var phoneSeparator = new BoxView
            {
                Margin = new Thickness(0, -4, 0, -5),
                BackgroundColor = FindResource<Color>("GreyColor"),
                HeightRequest = 1,
                IsVisible = PlatformValue(false, true, false),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            appointmentLayout.Children.Add(phoneSeparator);

            var waitingLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                Text = AppResources.WaitingWarning,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Style = FindResource<Style>("Font14_label_Red")
            };
            waitingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsServiceWaiting");
            appointmentLayout.Children.Add(waitingLabel);

            var notesLabel = new Label
            {
                Text = AppResources.NotesToTheServiceProvider,
                Margin = new Thickness(0, 12, 0, 0),
                Style = FindResource<Style>("Font14_label_Grey")
            };
            appointmentLayout.Children.Add(notesLabel);

            editor.Margin = new Thickness(0, 0, 0, 0);
            editor.AutoSize = EditorAutoSizeOption.TextChanges;
            editor.BackgroundColor = Color.Transparent;
            editor.FontFamily = FindResource<string>("IntelRegularFont");
            editor.MaxLength = 500;
            editor.SetBinding(Editor.TextProperty, "PersonalNote", BindingMode.TwoWay);
            editor.TextColor = FindResource<Color>("DarkBlackColor");
            editor.FontSize = PlatformValue(16d, 16d, 18d);
            editor.IsTabStop = PlatformValue(false, false, true);
            appointmentLayout.Children.Add(editor);

            var notesSeparator = new BoxView
            {
                Margin = new Thickness(0, -4, 0, -5),
                BackgroundColor = FindResource<Color>("GreyColor"),
                HeightRequest = 1,
                IsVisible = PlatformValue(false, true, false),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            appointmentLayout.Children.Add(notesSeparator);

            editorCharacters.HorizontalOptions = LayoutOptions.EndAndExpand;
            editorCharacters.SetBinding(Label.TextProperty, "CharactersCount", BindingMode.TwoWay);
            editorCharacters.Style = FindResource<Style>("Font14_label_Grey");
            editorCharacters.Margin = PlatformValue(
                new Thickness(0, -4, 0, 0),
                new Thickness(0, 5, 0, 0),
                new Thickness(0, -4, 0, 0));
            appointmentLayout.Children.Add(editorCharacters);
            contentLayout.Children.Add(appointmentLayout);

            // Event dates, shown for event bookings
            var eventDatesLayout = new StackLayout();
            eventDatesLayout.SetBinding(VisualElement.IsVisibleProperty, "IsEventBooking");

            var eventDatesLabel = new Label
            {
                Style = FindResource<Style>("Font14_DarkGrey_Reglr"),
                Text = AppResources.EventDates,
                HorizontalOptions = LayoutOptions.Start
            };
            eventDatesLayout.Children.Add(eventDatesLabel);

            eventTimeTable.IsEnabled = false;
            eventTimeTable.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "TheEventGrid");
            eventTimeTable.SetBinding(VisualElement.HeightRequestProperty, "EventGridListHeight");
            eventTimeTable.SetBinding(ListView.RowHeightProperty, "EventGridListRowHeight");
            eventTimeTable.SeparatorVisibility = SeparatorVisibility.None;

            var eventTemplate = new DataTemplate();
            var eventTemplateLoader = new EventTimeTableTemplate();
            eventTemplateLoader.parentValues = new object[]
            {
                eventTemplate, eventTimeTable, eventDatesLayout, contentLayout, requestFrame,
                scrollContent, scrollView, mainLayout, rootLayout, this
            };
            eventTemplateLoader.root = this;
            ((IDataTemplate)eventTemplate).LoadTemplate = new Func<object>(eventTemplateLoader.LoadDataTemplate);
            eventTimeTable.ItemTemplate = eventTemplate;
            eventDatesLayout.Children.Add(eventTimeTable);
            contentLayout.Children.Add(eventDatesLayout);

            requestFrame.Content = contentLayout;
            scrollContent.Children.Add(requestFrame);
            scrollView.Content = scrollContent;
            mainLayout.Children.Add(scrollView);

            // Price footer, shown for regular (non-event) bookings
            var priceFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                OutlineColor = FindResource<Color>("LightGreyColor"),
                HasShadow = true,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 94,
                BackgroundColor = PlatformValue(Color.Default, Color.Default, FindResource<Color>("WhiteColor"))
            };
            priceFrame.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsEventBooking", converter: FindResource<IValueConverter>("inverseBool")));

            var priceLayout = new StackLayout
            {
                BackgroundColor = FindResource<Color>("WhiteColor"),
                Margin = new Thickness(16, 16),
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            var billedLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            billedLayout.Children.Add(new Label
            {
                Text = AppResources.BilledAmount,
                Style = FindResource<Style>("Font24_label_DarkBlack")
            });
            billedLayout.Children.Add(new Label
            {
                Text = AppResources.PayableAtTheShop,
                Style = FindResource<Style>("Font14_label_Grey")
            });
            priceLayout.Children.Add(billedLayout);

            var currencySpan = new Span
            {
                Text = CoreAppData.CurrencySymbol,
                Style = FindResource<Style>("Font14_label_DarkBlack_regulr")
            };
            var amountSpan = new Span { Style = FindResource<Style>("Font24_label_DarkBlack") };
            amountSpan.SetBinding(Span.TextProperty, "OfferingPrice");

            var priceText = new FormattedString();
            priceText.Spans.Add(currencySpan);
            priceText.Spans.Add(amountSpan);

            var priceLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                FormattedText = priceText
            };
            priceLayout.Children.Add(priceLabel);

            priceFrame.Content = priceLayout;
            mainLayout.Children.Add(priceFrame);

            rootLayout.Children.Add(mainLayout);
            Content = rootLayout;
        }

        private static void RegisterElementName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept; only an empty one takes the registered name.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        private T FindResource<T>(string key)
        {
            object value;
            // Page resources are checked before application resources, so a page key shadows the
            // same application key.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return (T)value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return (T)value;
            }
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        private static T PlatformValue<T>(T android, T iOS, T uwp)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return iOS;
                case Device.UWP:
                    return uwp;
                default:
                    // Other platforms get default(T), such as false for IsVisible or 0 for a size.
                    return default(T);
            }
        }
    }
}
