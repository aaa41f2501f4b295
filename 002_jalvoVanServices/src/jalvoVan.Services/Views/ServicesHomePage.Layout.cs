/*
 * Builds the services home page in code, stacking an appointments carousel, offers and events
 * rows, and a services list, each bound to the binding context.
 */
using CarouselView.FormsPlugin.Abstractions;
using jalvoVan.Core.Controls;
using jalvoVan.Core.Converters;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Prism.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;
using SkeletonView = Xamarin.Forms.Skeleton.Skeleton;

namespace jalvoVan.Services.Views
{
    public partial class ServicesHomePage : ContentPage
    {
        /// <summary>
        /// StaticResource checks the page's own dictionary first, then the application's; colors
        /// and fonts resolve there because the page dictionary holds only converters and two label
        /// styles.
        /// </summary>
        private void InitializeComponent()
        {
            T OnPlatform<T>(T android, T iOS, T uwp)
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

            object StaticResource(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out object value))
                    return value;
                return Application.Current.Resources[key];
            }

            BaseAnimation FadeAnimation()
            {
                return ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
            }

            var carousel = new CarouselViewControl();
            var offersRepeater = new RepeaterView();
            var eventsRepeater = new RepeaterView();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("servicesPage", this);
            if (StyleId == null)
                StyleId = "servicesPage";
            nameScope.RegisterName("appointmentsCarousel", carousel);
            if (carousel.StyleId == null)
                carousel.StyleId = "appointmentsCarousel";
            nameScope.RegisterName("MainRepeater", offersRepeater);
            if (offersRepeater.StyleId == null)
                offersRepeater.StyleId = "MainRepeater";
            nameScope.RegisterName("EventRepeater", eventsRepeater);
            if (eventsRepeater.StyleId == null)
                eventsRepeater.StyleId = "EventRepeater";

            servicesPage = this;
            appointmentsCarousel = carousel;
            MainRepeater = offersRepeater;
            EventRepeater = eventsRepeater;

            Resources = new ResourceDictionary();
            Resources.Add("dateConverter", new DateConverter());
            Resources.Add("boolInverse", new BooleanInverseConverter());
            Resources.Add("cnvPlaceholderImageFormatter", new PlaceholderImageFormatter());

            var darkBlueBoldLabelStyle = new Style(typeof(Label));
            darkBlueBoldLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = OnPlatform(14d, 14d, 16d) });
            darkBlueBoldLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = StaticResource("DarkBlueColor") });
            darkBlueBoldLabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None });
            darkBlueBoldLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = StaticResource("IntelBoldFont") });
            Resources.Add("UWP_Font14_label_DarkBlue_Bold", darkBlueBoldLabelStyle);

            var darkGreyBoldLabelStyle = new Style(typeof(Label));
            darkGreyBoldLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = OnPlatform(14d, 14d, 16d) });
            darkGreyBoldLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = StaticResource("DarkGreyColor") });
            darkGreyBoldLabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None });
            darkGreyBoldLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = StaticResource("IntelBoldFont") });
            Resources.Add("UWP_Font14_label_DarkGrey_Bold", darkGreyBoldLabelStyle);

            Title = "Workplace services";

            var rootLayout = new StackLayout
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var pageLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            pageLayout.SetBinding(VisualElement.IsVisibleProperty, "IsPageVisible");

            var absoluteLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);

            var contentLayout = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);

            // Upcoming appointments
            var appointmentsSection = new StackLayout { Margin = new Thickness(0), Spacing = 0 };
            AbsoluteLayout.SetLayoutBounds(appointmentsSection, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(appointmentsSection, AbsoluteLayoutFlags.All);
            appointmentsSection.SetBinding(VisualElement.IsVisibleProperty, "IsNoUpcomingAppointments");

            var appointmentsHolder = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(appointmentsHolder, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(appointmentsHolder, AbsoluteLayoutFlags.All);
            appointmentsHolder.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsUpcomingAppointmentsVisible", source: this));

            var appointmentsFrame = new ExtendedFrame
            {
                Margin = new Thickness(16, 12, 16, 4),
                Padding = new Thickness(0),
                CornerRadius = 0f,
                HasShadow = true,
                HeightRequest = 170d,
                BackgroundColor = (Color)StaticResource("WhiteColor")
            };

            var carouselHolder = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(carouselHolder, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(carouselHolder, AbsoluteLayoutFlags.All);
            carouselHolder.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsUpcomingAppointmentsVisible", source: this));

            AbsoluteLayout.SetLayoutBounds(carousel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(carousel, AbsoluteLayoutFlags.All);
            carousel.SetValue(CarouselViewControl.IndicatorsShapeProperty, IndicatorsShape.Circle);
            carousel.ShowArrows = OnPlatform(false, false, true);
            carousel.SetBinding(CarouselViewControl.ShowIndicatorsProperty, "ShowCarouselArrow");
            carousel.CurrentPageIndicatorTintColor = (Color)StaticResource("DarkGreyColor");
            carousel.IndicatorsTintColor = (Color)StaticResource("GreyColor");
            carousel.Margin = new Thickness(0);
            carousel.HeightRequest = 170d;
            carousel.HorizontalOptions = LayoutOptions.FillAndExpand;
            carousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "UpComingAppointments");

            var appointmentTemplate = new DataTemplate();
            ((IDataTemplate)appointmentTemplate).LoadTemplate = new AppointmentCardTemplate
            {
                parentValues = new object[]
                {
                    appointmentTemplate, carousel, carouselHolder, appointmentsFrame, appointmentsHolder, appointmentsSection,
                    contentLayout, scrollView, absoluteLayout, pageLayout, rootLayout, this
                },
                root = this
            }.LoadDataTemplate;
            carousel.SetValue(CarouselViewControl.ItemTemplateProperty, appointmentTemplate);

            carouselHolder.Children.Add(carousel);
            appointmentsFrame.Content = carouselHolder;
            appointmentsHolder.Children.Add(appointmentsFrame);
            appointmentsSection.Children.Add(appointmentsHolder);
            contentLayout.Children.Add(appointmentsSection);

            // Special offers
            var offersSection = new StackLayout();
            offersSection.SetBinding(VisualElement.IsVisibleProperty, "IsSpecialOffersVisible");

            var offersFrame = new ExtendedFrame
            {
                Margin = new Thickness(16, 8, 16, 8),
                Padding = new Thickness(0),
                CornerRadius = 4f,
                HasShadow = true,
                HeightRequest = 165d,
                BackgroundColor = (Color)StaticResource("WhiteColor")
            };

            var offersCardLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d
            };

            var offersHeader = new StackLayout
            {
                HeightRequest = 45d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0d
            };

            var offersIcon = new Image
            {
                Margin = new Thickness(16, 0, 0, 0),
                Aspect = Aspect.AspectFill,
                HeightRequest = 33d,
                Source = ImageSource.FromFile("special_offertag_icon.png"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 21d
            };
            offersHeader.Children.Add(offersIcon);

            var offersLabel = new Label
            {
                Style = (Style)StaticResource("Font20_label_DarkBlue"),
                Text = AppResources.SpecialOffersLabel,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            offersLabel.SetBinding(VisualElement.IsVisibleProperty, "IsSpecialOffersTextVisible");
            offersHeader.Children.Add(offersLabel);

            var offersViewAllButton = new Button
            {
                Margin = new Thickness(0, 0, 8, 0),
                Padding = new Thickness(0),
                Style = (Style)StaticResource("Btn14_Transparent_Skyblue")
            };
            offersViewAllButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ViewAllPreviousAppointmentsCommand", source: this));
            offersViewAllButton.FontFamily = (string)StaticResource("IntelRegularFont");
            offersViewAllButton.HeightRequest = 36d;
            offersViewAllButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            offersViewAllButton.Text = AppResources.ViewAllText;
            offersViewAllButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            offersViewAllButton.SetValue(SkeletonView.HideProperty, true);
            offersViewAllButton.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            offersViewAllButton.SetValue(SkeletonView.AnimationProperty, FadeAnimation());
            offersViewAllButton.WidthRequest = OnPlatform(75d, 75d, 85d);
            offersViewAllButton.MinimumWidthRequest = OnPlatform(75d, 75d, 85d);
            offersHeader.Children.Add(offersViewAllButton);
            offersCardLayout.Children.Add(offersHeader);

            var offersScroll = new ScrollView
            {
                Margin = new Thickness(16, 8, 16, 16),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = OnPlatform(ScrollBarVisibility.Never, ScrollBarVisibility.Never, ScrollBarVisibility.Default),
                Orientation = ScrollOrientation.Horizontal
            };

            offersRepeater.SetValue(RepeaterView.EmptyTextProperty, AppResources.NoElements);
            offersRepeater.SetBinding(RepeaterView.ItemsSourceProperty, "SpecialOffers");
            offersRepeater.Orientation = StackOrientation.Horizontal;
            offersRepeater.ShowSeparator = false;
            offersRepeater.Spacing = 8d;
            offersRepeater.SetBinding(RepeaterView.SelectedItemCommandProperty, new Binding("BindingContext.OfferingSelectedCommand", source: this));
            offersRepeater.SetValue(SkeletonView.IsParentProperty, true);
            offersRepeater.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            offersRepeater.SetValue(SkeletonView.AnimationProperty, FadeAnimation());

            var offerTemplate = new DataTemplate();
            ((IDataTemplate)offerTemplate).LoadTemplate = new SpecialOfferCardTemplate
            {
                parentValues = new object[]
                {
                    offerTemplate, offersRepeater, offersScroll, offersCardLayout, offersFrame, offersSection,
                    contentLayout, scrollView, absoluteLayout, pageLayout, rootLayout, this
                },
                root = this
            }.LoadDataTemplate;
            offersRepeater.SetValue(RepeaterView.ItemTemplateProperty, offerTemplate);

            offersScroll.Content = offersRepeater;
            offersCardLayout.Children.Add(offersScroll);
            offersFrame.Content = offersCardLayout;
            offersSection.Children.Add(offersFrame);
            contentLayout.Children.Add(offersSection);

            // Events
            var eventsSection = new StackLayout();
            eventsSection.SetBinding(VisualElement.IsVisibleProperty, "IsEventsCardVisible");

            var eventsFrame = new ExtendedFrame
            {
                Margin = new Thickness(16, 8, 16, 8),
                Padding = new Thickness(0),
                CornerRadius = 4f,
                HasShadow = true,
                HeightRequest = 165d,
                BackgroundColor = (Color)StaticResource("WhiteColor")
            };

            var eventsCardLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d
            };

            var eventsHeader = new StackLayout
            {
                HeightRequest = 45d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0d
            };

            var eventsIcon = new Image
            {
                Margin = new Thickness(16, 0, 5, 0),
                Aspect = Aspect.AspectFit,
                HeightRequest = 30d,
                Source = ImageSource.FromFile("Events_icon.png"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25d
            };
            eventsHeader.Children.Add(eventsIcon);

            var eventsLabel = new Label
            {
                Style = (Style)StaticResource("Font20_label_DarkBlue"),
                Text = AppResources.EventsAndMore,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            eventsHeader.Children.Add(eventsLabel);

            var eventsViewAllButton = new Button
            {
                Margin = new Thickness(0, 0, 8, 0),
                Padding = new Thickness(0),
                Style = (Style)StaticResource("Btn14_Transparent_Skyblue")
            };
            eventsViewAllButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ViewAllEventsCommand", source: this));
            eventsViewAllButton.FontFamily = (string)StaticResource("IntelRegularFont");
            eventsViewAllButton.HeightRequest = 36d;
            eventsViewAllButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            eventsViewAllButton.Text = AppResources.ViewAllText;
            eventsViewAllButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            eventsViewAllButton.WidthRequest = OnPlatform(75d, 75d, 85d);
            eventsViewAllButton.MinimumWidthRequest = OnPlatform(75d, 75d, 85d);
            eventsHeader.Children.Add(eventsViewAllButton);
            eventsCardLayout.Children.Add(eventsHeader);

            var eventsScroll = new ScrollView
            {
                Margin = new Thickness(16, 8, 16, 16),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = OnPlatform(ScrollBarVisibility.Never, ScrollBarVisibility.Never, ScrollBarVisibility.Default),
                Orientation = ScrollOrientation.Horizontal
            };

            eventsRepeater.SetValue(RepeaterView.EmptyTextProperty, AppResources.NoElements);
            eventsRepeater.SetBinding(RepeaterView.ItemsSourceProperty, "EventsCollection");
            eventsRepeater.Orientation = StackOrientation.Horizontal;
            eventsRepeater.ShowSeparator = false;
            eventsRepeater.Spacing = 8d;
            eventsRepeater.SetBinding(RepeaterView.SelectedItemCommandProperty, new Binding("BindingContext.EventSelectedCommand", source: this));

            var eventTemplate = new DataTemplate();
            ((IDataTemplate)eventTemplate).LoadTemplate = new EventCardTemplate
            {
                parentValues = new object[]
                {
                    eventTemplate, eventsRepeater, eventsScroll, eventsCardLayout, eventsFrame, eventsSection,
                    contentLayout, scrollView, absoluteLayout, pageLayout, rootLayout, this
                },
                root = this
            }.LoadDataTemplate;
            eventsRepeater.SetValue(RepeaterView.ItemTemplateProperty, eventTemplate);

            eventsScroll.Content = eventsRepeater;
            eventsCardLayout.Children.Add(eventsScroll);
            eventsFrame.Content = eventsCardLayout;
            eventsSection.Children.Add(eventsFrame);
            contentLayout.Children.Add(eventsSection);

            // Services
            var servicesSection = new StackLayout();

            var chooseServiceLabel = new Label
            {
                Margin = new Thickness(16, 0, 16, 0),
                FontFamily = (string)StaticResource("IntelRegularFont"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = AppResources.ChooseAService,
                TextColor = (Color)StaticResource("WhiteColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = OnPlatform(16d, 16d, 18d)
            };
            servicesSection.Children.Add(chooseServiceLabel);

            var servicesList = new ListView();
            servicesList.SetBinding(VisualElement.HeightRequestProperty, "NormalOffersListViewHeight");
            servicesList.SetBinding(ListView.ItemsSourceProperty, new Binding("ServicesList", BindingMode.TwoWay));
            servicesList.SetBinding(VisualElement.MinimumHeightRequestProperty, "NormalOffersListViewHeight");
            servicesList.SeparatorVisibility = SeparatorVisibility.None;
            servicesList.VerticalOptions = LayoutOptions.FillAndExpand;
            servicesList.BackgroundColor = Color.Transparent;
            servicesList.SetValue(SkeletonView.IsParentProperty, true);
            servicesList.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
            servicesList.SetValue(SkeletonView.AnimationProperty, FadeAnimation());
            servicesList.RowHeight = OnPlatform(200, 200, 250);

            var itemTappedBehavior = new EventToCommandBehavior
            {
                EventArgsParameterPath = "Item",
                EventName = "ItemTapped"
            };
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.NormalOfferSelectedCommand", source: this));
            servicesList.Behaviors.Add(itemTappedBehavior);

            var serviceTemplate = new DataTemplate();
            ((IDataTemplate)serviceTemplate).LoadTemplate = new ServiceCellTemplate
            {
                parentValues = new object[]
                {
                    serviceTemplate, servicesList, servicesSection,
                    contentLayout, scrollView, absoluteLayout, pageLayout, rootLayout, this
                },
                root = this
            }.LoadDataTemplate;
            servicesList.ItemTemplate = serviceTemplate;

            servicesSection.Children.Add(servicesList);
            contentLayout.Children.Add(servicesSection);

            scrollView.Content = contentLayout;
            absoluteLayout.Children.Add(scrollView);
            pageLayout.Children.Add(absoluteLayout);
            rootLayout.Children.Add(pageLayout);
            Content = rootLayout;
        }
    }
}
