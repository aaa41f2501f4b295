/*
 * Builds the about-us view in code. A platform-specific bold font and a title style go into local
 * resources. Then a service card and the contact, phone and e-mail cards are stacked in a
 * full-size scroll view.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using jalvoVan.Core.Resources;
using Xamarin.Essentials;
using CarouselView.FormsPlugin.Abstractions;
using ImageCircle.Forms.Plugin.Abstractions;
using jalvoVan.Core.CustomRenderers;

namespace jalvoVan.Services.Views.Partials
{
    public partial class AboutUsPartial : ContentView
    {
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();

            var theBoldFont = new OnPlatform<string>();
            theBoldFont.Platforms.Add(new On { Platform = new List<string> { Device.Android }, Value = "IntelClear_Bd.ttf#IntelClear" });
            theBoldFont.Platforms.Add(new On { Platform = new List<string> { Device.UWP }, Value = "/Assets/IntelClear_Bd.ttf#Intel Clear" });
            theBoldFont.Platforms.Add(new On { Platform = new List<string> { Device.iOS }, Value = "IntelClear-Bold" });
            resources.Add("TheBoldFont", theBoldFont);
            Resources = resources;

            var alternateIssueTitleLabel = new Style(typeof(Label));
            alternateIssueTitleLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.RuntimePlatform == Device.UWP ? 20d : 18d });
            alternateIssueTitleLabel.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = theBoldFont });
            alternateIssueTitleLabel.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("BlackColor") });
            resources.Add("AlternateIssueTitleLabel", alternateIssueTitleLabel);
            Resources = resources;

            // Service overview card
            serviceCarousel = new CarouselViewControl
            {
                IsEnabled = false,
                HeightRequest = 150,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(-16, 0, -16, 8),
                ItemTemplate = ServiceImageTemplate
            };
            serviceCarousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "ImagePath");
            serviceCarousel.SetBinding(VisualElement.IsVisibleProperty, "IsCarouselView");

            serviceName = new Label
            {
                Margin = new Thickness(0, 8, 0, 0),
                Style = (Style)ForPlatform(FindResource("Font18_Black_Bold"), FindResource("AlternateIssueTitleLabel"))
            };

            serviceDescription = new Label
            {
                Style = (Style)FindResource("Font14_label_DarkBlack_regulr")
            };

            var locationStack = new StackLayout
            {
                Margin = new Thickness(0, 8),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            locationStack.Children.Add(new Image
            {
                Source = "nd_maps_gry.png",
                WidthRequest = 20,
                MinimumWidthRequest = 20,
                HeightRequest = 20,
                MinimumHeightRequest = 20
            });
            ownerShopLocation = new Label
            {
                Text = "",
                Style = (Style)FindResource("Font16_label_DarkGrey_Regulr"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            locationStack.Children.Add(ownerShopLocation);

            statusStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            statusStack.Children.Add(new Label
            {
                Margin = new Thickness(0, 0),
                Text = AppResources.StatusLabel,
                Style = (Style)FindResource("Font16_label_DarkGrey_Regulr")
            });
            var statusRow = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 16),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 8
            };
            serviceStatus = new Label
            {
                Text = "",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = ForPlatform((string)FindResource("IntelBoldFont"), (string)theBoldFont)
            };
            statusRow.Children.Add(serviceStatus);
            serviceHoursLeft = new Label
            {
                Text = "",
                Style = (Style)FindResource("Font14_label_DarkBlack_regulr"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            statusRow.Children.Add(serviceHoursLeft);
            statusStack.Children.Add(statusRow);

            serviceHourstack = new StackLayout
            {
                Margin = new Thickness(0, -8, 0, 0)
            };
            serviceHourstack.Children.Add(new Label
            {
                Margin = new Thickness(0, 0),
                Text = AppResources.ServiceHoursText,
                Style = (Style)FindResource("Font16_label_DarkGrey_Regulr")
            });
            listView = new ListViewWithoutScroll
            {
                Margin = new Thickness(0, 0, 0, 0),
                HasUnevenRows = false,
                IsEnabled = false,
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 24,
                BackgroundColor = Color.Transparent,
                Footer = new StackLayout { Orientation = StackOrientation.Horizontal },
                ItemTemplate = WorkingHoursTemplate
            };
            serviceHourstack.Children.Add(listView);

            eventStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 8)
            };
            eventStack.Children.Add(new Label
            {
                Style = (Style)FindResource("Font14_DarkGrey_Reglr"),
                Text = AppResources.EventDates,
                HorizontalOptions = LayoutOptions.Start
            });
            eventTimeTable = new CustomListView
            {
                IsEnabled = false,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = EventTimeSlotTemplate
            };
            eventStack.Children.Add(eventTimeTable);

            eventClose = new Label
            {
                IsVisible = false,
                Margin = new Thickness(0, 0, 0, 16),
                Text = "Bookings are closed for this event",
                Style = (Style)FindResource("Font14_label_DarkBlack_regulr"),
                TextColor = (Color)FindResource("OrangeColor")
            };

            var mainStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(16, 0, 16, 0),
                Margin = new Thickness(0, 0, 0, 0)
            };
            mainStack.Children.Add(serviceCarousel);
            mainStack.Children.Add(serviceName);
            mainStack.Children.Add(serviceDescription);
            mainStack.Children.Add(locationStack);
            mainStack.Children.Add(statusStack);
            mainStack.Children.Add(serviceHourstack);
            mainStack.Children.Add(eventStack);
            mainStack.Children.Add(eventClose);

            mainFrame = new Frame
            {
                Margin = new Thickness(16, 16, 16, 0),
                Padding = new Thickness(0),
                HasShadow = false,
                CornerRadius = 5f,
                IsClippedToBounds = true,
                Content = mainStack
            };

            // Contact person card
            emailCardOne = new Frame
            {
                Margin = new Thickness(16, 8, 16, 0),
                Padding = new Thickness(0),
                HasShadow = false,
                CornerRadius = 5f,
                MinimumHeightRequest = 80,
                BackgroundColor = (Color)FindResource("WhiteColor")
            };
            emailCardOne.SetBinding(VisualElement.IsVisibleProperty, "EmailCardVisible");

            var overviewStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(16, 0, 0, 0),
                Padding = new Thickness(0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            overviewImage = new CircleImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 40,
                MinimumWidthRequest = 40,
                MinimumHeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 40,
                Margin = new Thickness(0, 0)
            };
            overviewStack.Children.Add(overviewImage);

            var contactStack = new StackLayout
            {
                Margin = new Thickness(16, 0, 8, 8),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            contactStack.Children.Add(new Label
            {
                Margin = new Thickness(0, 8, 0, 0),
                Text = AppResources.ContactPerson,
                Style = (Style)FindResource("Font16_label_DarkGrey_Regulr"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            });
            overviewName = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)ForPlatform(FindResource("Font18_Black_Bold"), FindResource("AlternateIssueTitleLabel"))
            };
            overviewName.SetBinding(Label.TextProperty, "OverviewOwnerName");
            contactStack.Children.Add(overviewName);
            overviewStack.Children.Add(contactStack);
            emailCardOne.Content = overviewStack;

            // Phone card
            phoneFrame = new Frame
            {
                Margin = new Thickness(16, 8, 16, 0),
                Padding = new Thickness(0),
                HasShadow = false,
                CornerRadius = 5f,
                MinimumHeightRequest = 80,
                BackgroundColor = (Color)FindResource("WhiteColor")
            };
            phoneFrame.SetBinding(VisualElement.IsVisibleProperty, "PhoneNumberCardVisible");

            var phoneStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(8, 0, 8, 0),
                Padding = new Thickness(0)
            };
            var phoneTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            phoneTap.Tapped += Phone_Tapped_Clicked;
            phoneStack.GestureRecognizers.Add(phoneTap);

            var phoneTextStack = new StackLayout
            {
                Margin = new Thickness(8, 0, 0, 8),
                Spacing = 0
            };
            phoneTextStack.Children.Add(new Label
            {
                Margin = new Thickness(0, 8, 0, 0),
                Text = AppResources.PhoneNumber,
                Style = (Style)FindResource("Font16_label_DarkGrey_Regulr")
            });
            phoneNumberLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)ForPlatform(FindResource("Font18_Black_Bold"), FindResource("AlternateIssueTitleLabel"))
            };
            phoneNumberLabel.SetBinding(Label.TextProperty, "PhoneNum");
            phoneTextStack.Children.Add(phoneNumberLabel);
            phoneStack.Children.Add(phoneTextStack);

            var phoneButton = new Button
            {
                Image = "nd_phone_w.png",
                MinimumHeightRequest = 40,
                MinimumWidthRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = (Color)FindResource("TooDarkBlueColor"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 45 : 40,
                HeightRequest = Device.RuntimePlatform == Device.UWP ? 45 : 40,
                CornerRadius = Device.RuntimePlatform == Device.UWP ? 25 : 20,
                IsVisible = true
            };
            phoneButton.Clicked += Phone_Tapped_Clicked;
            phoneStack.Children.Add(phoneButton);
            phoneFrame.Content = phoneStack;

            // E-mail card
            emailFrame = new Frame
            {
                Margin = new Thickness(16, 8, 16, 0),
                Padding = new Thickness(0),
                HasShadow = false,
                CornerRadius = 5f,
                MinimumHeightRequest = 80,
                BackgroundColor = (Color)FindResource("WhiteColor")
            };
            emailFrame.SetBinding(VisualElement.IsVisibleProperty, "EmailCardVisible");

            var emailStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(8, 0, 8, 0),
                BackgroundColor = Color.Transparent
            };
            var emailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            emailTap.SetBinding(TapGestureRecognizer.CommandProperty, "EmailActionCommand");
            emailTap.Tapped += Email_Tapped_Clicked;
            emailStack.GestureRecognizers.Add(emailTap);

            var emailTextStack = new StackLayout
            {
                Margin = new Thickness(8, 0, 0, 8),
                Spacing = 0
            };
            emailTextStack.Children.Add(new Label
            {
                Margin = new Thickness(0, 8, 0, 0),
                Text = AppResources.EmailAddress,
                Style = (Style)FindResource("Font16_label_DarkGrey_Regulr")
            });
            emailLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)ForPlatform(FindResource("Font18_Black_Bold"), FindResource("AlternateIssueTitleLabel"))
            };
            emailLabel.SetBinding(Label.TextProperty, "EmailId");
            emailTextStack.Children.Add(emailLabel);
            emailStack.Children.Add(emailTextStack);

            var emailButton = new Button
            {
                Image = "nd_email_w.png",
                MinimumHeightRequest = 40,
                MinimumWidthRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = (Color)FindResource("TooDarkBlueColor"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 45 : 40,
                HeightRequest = Device.RuntimePlatform == Device.UWP ? 45 : 40,
                CornerRadius = Device.RuntimePlatform == Device.UWP ? 25 : 20
            };
            emailButton.SetBinding(Button.CommandProperty, "EmailActionCommand");
            emailButton.Clicked += Email_Tapped_Clicked;
            emailStack.Children.Add(emailButton);
            emailFrame.Content = emailStack;

            var pageStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };
            pageStack.Children.Add(mainFrame);
            pageStack.Children.Add(emailCardOne);
            pageStack.Children.Add(phoneFrame);
            pageStack.Children.Add(emailFrame);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 96),
                Content = pageStack
            };
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootLayout.Children.Add(scrollView);

            Content = rootLayout;
        }

        private object FindResource(string key)
        {
            // Local resources take precedence over the application's.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        private static T ForPlatform<T>(T androidAndIos, T uwp)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                case Device.iOS:
                    return androidAndIos;
                case Device.UWP:
                    return uwp;
                // Other platforms get default(T), so the (Style) and (string) casts of its result
                // yield null.
                default:
                    return default(T);
            }
        }
    }
}
