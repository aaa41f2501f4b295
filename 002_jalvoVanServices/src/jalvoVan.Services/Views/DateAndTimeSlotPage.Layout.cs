/*
 * Builds the time-slot page in code: date pickers, holiday notice, slot lists and legend, all
 * bound to the view model.
 */
using jalvoVan.Core;
using jalvoVan.Core.Converters;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class DateAndTimeSlotPage : ContentPage
    {
        private void InitializeComponent()
        {
            T AppResource<T>(string key) => (T)Application.Current.Resources[key];

            slotsPage = this;
            Title = "Time slots";

            var inverseBool = new BooleanInverseConverter();
            Resources = new ResourceDictionary
            {
                { "Zero", 0 },
                { "dateConverter", new DateConverter() },
                { "inverseBool", inverseBool },
                { "stringToBool", new StringToBoolConverter() }
            };

            var checkToolbarItem = new CustomToolBarItem { Icon = "Check_Icon.png" };
            checkToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("BookEventAppointmentCommand"));
            checkToolbarItem.SetBinding(CustomToolBarItem.IsVisibleProperty, new Binding("IsEventCheckVisible"));
            ToolbarItems.Add(checkToolbarItem);

            FromDatePicker = new DatePicker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Format = "yyyy-MM-dd",
                TranslationY = -40000
            };

            ToDatePicker = new DatePicker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Format = "yyyy-MM-dd",
                TranslationY = -40000
            };

            // From date column
            var fromTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            fromTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectFromDateCommand"));
            fromTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: FromDatePicker));

            var fromDateValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = AppResource<Style>("Font16_label_DarkBlack_regulr")
            };
            fromDateValueLabel.SetBinding(Label.TextProperty, "FromDateLabel");

            var fromDateStack = new StackLayout
            {
                Margin = new Thickness(4, 2),
                Padding = new Thickness(0),
                Spacing = 0,
                Children =
                {
                    new Label
                    {
                        Text = AppResources.FromLabel,
                        Style = AppResource<Style>("Font14_label_Grey"),
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center
                    },
                    new Grid
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            fromDateValueLabel,
                            new Image
                            {
                                Source = "Downarrow_gray.png",
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                Margin = new Thickness(0)
                            }
                        }
                    },
                    new BoxView
                    {
                        Color = AppResource<Color>("GreyColor"),
                        HeightRequest = 2,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Fill
                    }
                }
            };
            fromDateStack.GestureRecognizers.Add(fromTap);
            Grid.SetColumn(fromDateStack, 0);

            // To date column
            var toTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectToDateCommand"));
            toTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: ToDatePicker));

            var toDateValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = AppResource<Style>("Font16_label_DarkBlack_regulr")
            };
            toDateValueLabel.SetBinding(Label.TextProperty, "ToDateLabel");

            var toDateStack = new StackLayout
            {
                Margin = new Thickness(4, 2),
                Padding = new Thickness(0),
                Spacing = 0,
                Children =
                {
                    new Label
                    {
                        Text = AppResources.ToLabel,
                        Style = AppResource<Style>("Font14_label_Grey"),
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center
                    },
                    new Grid
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            toDateValueLabel,
                            new Image
                            {
                                Source = "Downarrow_gray.png",
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                Margin = new Thickness(0)
                            }
                        }
                    },
                    new BoxView
                    {
                        Color = AppResource<Color>("GreyColor"),
                        HeightRequest = 2,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Fill
                    }
                }
            };
            toDateStack.GestureRecognizers.Add(toTap);
            Grid.SetColumn(toDateStack, 1);

            var dateGrid = new Grid
            {
                Margin = new Thickness(8),
                HeightRequest = 80,
                ColumnSpacing = 16,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                },
                Children = { fromDateStack, toDateStack }
            };

            var dateFrame = new Frame
            {
                Margin = new Thickness(16, 8),
                Padding = new Thickness(0, 0),
                BackgroundColor = AppResource<Color>("WhiteColor"),
                CornerRadius = 4,
                HasShadow = false,
                Content = dateGrid
            };

            // Holiday notice
            double holidayFontSize = Device.RuntimePlatform == Device.UWP ? 16d : 14d;

            var holidayHeadLabel = new Label
            {
                FontFamily = AppResource<string>("IntelRegularFont"),
                TextColor = AppResource<Color>("TooDarkBlueColor"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 0),
                FontSize = holidayFontSize
            };
            holidayHeadLabel.SetBinding(Label.TextProperty, "HolidayMessageHead");
            holidayHeadLabel.SetBinding(VisualElement.IsVisibleProperty, "FridayOrSaturdayLabel");

            var holidayMessageLabel = new Label
            {
                FontFamily = AppResource<string>("IntelRegularFont"),
                TextColor = AppResource<Color>("DarkGreyColor"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(30, 10, 30, 0),
                FontSize = holidayFontSize
            };
            holidayMessageLabel.SetBinding(Label.TextProperty, "HolidayMessage");
            holidayMessageLabel.SetBinding(VisualElement.IsVisibleProperty, "FridayOrSaturdayLabel");

            var holidayFrame = new Frame
            {
                Margin = new Thickness(16),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasShadow = false,
                BackgroundColor = Color.White,
                Content = new StackLayout
                {
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0),
                    Children = { holidayHeadLabel, holidayMessageLabel }
                }
            };
            holidayFrame.SetBinding(VisualElement.IsVisibleProperty, "FridayOrSaturdayLabel");

            // Slot lists
            serviceListView = new ListView
            {
                Margin = new Thickness(0, 0, 0, 4),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                Footer = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = AppResource<double>("ListViewFooterHeight80")
                }
            };
            serviceListView.SetBinding(VisualElement.IsVisibleProperty, "IsServiceSlotVisible");
            serviceListView.SetBinding(ListView.ItemsSourceProperty, new Binding("ServiceSlotsCollection", BindingMode.TwoWay));

            eventsListView = new ListView
            {
                Margin = new Thickness(0, 0, 0, 4),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                Footer = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = AppResource<double>("ListViewFooterHeight80")
                }
            };
            eventsListView.SetBinding(VisualElement.IsVisibleProperty, "IsEventSlotVisible");
            eventsListView.SetBinding(ListView.ItemsSourceProperty, new Binding("EventSlotsCollection", BindingMode.TwoWay));

            // Legend
            var legendStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(12),
                BackgroundColor = AppResource<Color>("LightGreyColor"),
                HeightRequest = 70,
                Children =
                {
                    new Frame
                    {
                        HeightRequest = 14,
                        WidthRequest = 14,
                        Padding = new Thickness(0),
                        Margin = new Thickness(0, 0, 0, 0),
                        HasShadow = false,
                        BorderColor = AppResource<Color>("GreyColor"),
                        TranslationY = -3,
                        CornerRadius = 7,
                        BackgroundColor = AppResource<Color>("WhiteColor"),
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.End
                    },
                    new Label
                    {
                        Style = AppResource<Style>("Font14_label_DarkBlack_regulr"),
                        Text = AppResources.Available,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.End
                    },
                    new BoxView
                    {
                        HeightRequest = 14,
                        WidthRequest = 14,
                        TranslationY = -3,
                        Margin = new Thickness(32, 0, 0, 0),
                        CornerRadius = new CornerRadius(7),
                        Color = AppResource<Color>("PastelYellow"),
                        IsVisible = false,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.End
                    },
                    new Label
                    {
                        Style = AppResource<Style>("Font14_label_DarkBlack_regulr"),
                        IsVisible = false,
                        Text = AppResources.Waiting,
                        Margin = new Thickness(0, 0, 60, 0),
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.End
                    }
                }
            };
            legendStack.SetBinding(VisualElement.IsVisibleProperty, "IsLegendVisible");

            var slotsGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children = { serviceListView, eventsListView, legendStack }
            };

            var slotsFrame = new Frame
            {
                Margin = new Thickness(16, 8),
                Padding = new Thickness(0, 0),
                BackgroundColor = AppResource<Color>("WhiteColor"),
                CornerRadius = 4,
                HasShadow = false,
                Content = slotsGrid
            };
            slotsFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("FridayOrSaturdayLabel", converter: inverseBool));

            var contentStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { dateFrame, holidayFrame, slotsFrame }
            };

            var mainStack = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                Children = { contentStack }
            };
            AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { mainStack, FromDatePicker, ToDatePicker }
            };

            // Item templates
            var serviceSlotTemplate = new ServiceSlotTemplate { root = this };
            var serviceItemTemplate = new DataTemplate(serviceSlotTemplate.LoadDataTemplate);
            serviceSlotTemplate.parentValues = new object[] { serviceItemTemplate, serviceListView, slotsGrid, slotsFrame, contentStack, mainStack, rootLayout, this };
            serviceListView.ItemTemplate = serviceItemTemplate;

            var eventSlotTemplate = new EventDayTemplate { root = this };
            var eventItemTemplate = new DataTemplate(eventSlotTemplate.LoadDataTemplate);
            eventSlotTemplate.parentValues = new object[] { eventItemTemplate, eventsListView, slotsGrid, slotsFrame, contentStack, mainStack, rootLayout, this };
            eventsListView.ItemTemplate = eventItemTemplate;

            Content = rootLayout;
        }
    }
}
