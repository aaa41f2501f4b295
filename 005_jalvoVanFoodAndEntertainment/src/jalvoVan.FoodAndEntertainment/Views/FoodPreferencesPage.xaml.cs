/*
 * Builds the food preferences page in code: two switch sections whose details show only while
 * toggled on, then a grouped list with a skeleton loading effect, all scrolling inside a frame.
 */
using Prism.Behaviors;
using jalvoVan.Core.Controls;
using jalvoVan.Core.Converters;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoodPreferencesPage : ContentPage
    {
        public FoodPreferencesPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each tap on a time row sends its time picker, which is shifted far off-screen, as the
        /// parameter to a command bound on the page's BindingContext.
        /// </summary>
        private void InitializeComponent()
        {
            bool isUwp = Device.RuntimePlatform == Device.UWP;

            preferencePage = this;
            Title = "My food preferences";
            Resources.Add("boolToInverseConverter", new BooleanInverseConverter());
            Resources.Add("boolToColorConverter", new BoolToColorConverter());

            // Lunch reminder
            var lunchHeaderLabel = new Label
            {
                Margin = new Thickness(0, 0, 5, 2),
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                Text = AppResources.LunchReminderHeader,
                TextColor = (Color)Application.Current.Resources["DarkBlackColor"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = isUwp ? 20d : 18d
            };
            var lunchHeaderStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0)
            };
            lunchHeaderStack.Children.Add(lunchHeaderLabel);

            reminderSwitch = new CustomSwitch
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = isUwp ? new Thickness(16, -10, -80, 0) : new Thickness(16, -10, -8, 0)
            };
            reminderSwitch.SetBinding(Switch.IsToggledProperty, "ReminderToggled");
            var reminderToggledBehavior = new EventToCommandBehavior { EventName = "Toggled" };
            reminderToggledBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.ToggleSwitchCommand", source: preferencePage));
            reminderToggledBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("."));
            reminderSwitch.Behaviors.Add(reminderToggledBehavior);
            if (isUwp)
            {
                reminderSwitch.OnColor = Color.FromHex("#00AEEF");
            }

            var lunchHeaderRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lunchHeaderRow.Children.Add(lunchHeaderStack);
            lunchHeaderRow.Children.Add(reminderSwitch);

            var lunchHeaderContainer = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0)
            };
            lunchHeaderContainer.Children.Add(lunchHeaderRow);

            var lunchDetailsStack = new StackLayout { Margin = new Thickness(0, 0) };
            lunchDetailsStack.SetBinding(VisualElement.IsVisibleProperty, "ReminderToggled");

            lunchDetailsStack.Children.Add(new Label
            {
                Text = AppResources.LunchReminderBody,
                Style = (Style)Application.Current.Resources["Font14_label_Grey"],
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 8, 0, 0)
            });
            lunchDetailsStack.Children.Add(new Label
            {
                Text = AppResources.SetThisTime,
                Style = (Style)Application.Current.Resources["Font14_label_Grey"],
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 8)
            });

            TimePickerPicker = new ExtendedTimePicker
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = isUwp ? 16d : 14d,
                TranslationY = isUwp ? -500d : -4000d,
                Format = "hh:mm tt"
            };
            TimePickerPicker.PropertyChanged += TimePicker_PropertyChanged;
            TimePickerPicker.Focused += TimePicker_Focused;
            TimePickerPicker.SetBinding(VisualElement.IsEnabledProperty, "EnableTimePicker");
            if (isUwp)
            {
                TimePickerPicker.TranslationX = -500d;
            }

            var lunchTimeStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 45d,
                MinimumHeightRequest = 45d
            };
            var lunchTimeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            lunchTimeTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnTimePickerCommand");
            lunchTimeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: TimePickerPicker));
            lunchTimeStack.GestureRecognizers.Add(lunchTimeTap);

            var lunchTimeLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                TextColor = (Color)Application.Current.Resources["DarkBlueColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = isUwp ? 18d : 16d
            };
            lunchTimeLabel.SetBinding(Label.TextProperty, "TimeLabel");
            lunchTimeStack.Children.Add(lunchTimeLabel);
            lunchTimeStack.Children.Add(new BoxView
            {
                Color = (Color)Application.Current.Resources["GreyColor"],
                HeightRequest = 2d,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            lunchDetailsStack.Children.Add(lunchTimeStack);
            lunchDetailsStack.Children.Add(TimePickerPicker);

            lunchStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(16, 16, 16, 0)
            };
            lunchStack.Children.Add(lunchHeaderContainer);
            lunchStack.Children.Add(lunchDetailsStack);

            // Restaurant choice
            var restaurantHeaderLabel = new Label
            {
                Margin = new Thickness(0, 0, 5, 2),
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                Text = AppResources.RestaurantChoiceHeader,
                TextColor = (Color)Application.Current.Resources["DarkBlackColor"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = isUwp ? 20d : 18d
            };
            var restaurantHeaderStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0)
            };
            restaurantHeaderStack.Children.Add(restaurantHeaderLabel);

            notificationSwitch = new CustomSwitch
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = isUwp ? new Thickness(16, -10, -80, 0) : new Thickness(16, -10, -8, 0)
            };
            notificationSwitch.SetBinding(Switch.IsToggledProperty, "SetPreferenceToggled");
            var preferenceToggledBehavior = new EventToCommandBehavior { EventName = "Toggled" };
            preferenceToggledBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.ToggleSetPreferenceCommand", source: preferencePage));
            preferenceToggledBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("."));
            notificationSwitch.Behaviors.Add(preferenceToggledBehavior);
            if (isUwp)
            {
                notificationSwitch.OnColor = Color.FromHex("#00AEEF");
            }

            var restaurantHeaderRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            restaurantHeaderRow.Children.Add(restaurantHeaderStack);
            restaurantHeaderRow.Children.Add(notificationSwitch);

            var restaurantHeaderContainer = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0)
            };
            restaurantHeaderContainer.Children.Add(restaurantHeaderRow);

            var restaurantDetailsStack = new StackLayout { Margin = new Thickness(0, 0) };
            restaurantDetailsStack.SetBinding(VisualElement.IsVisibleProperty, "SetPreferenceToggled");

            restaurantDetailsStack.Children.Add(new Label
            {
                Text = AppResources.RestaurantChoiceBody,
                Style = (Style)Application.Current.Resources["Font14_label_Grey"],
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 8, 0, 0)
            });
            restaurantDetailsStack.Children.Add(new Label
            {
                Text = AppResources.SetThisTime,
                Style = (Style)Application.Current.Resources["Font14_label_Grey"],
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 8)
            });

            notificationTimePicker = new ExtendedTimePicker
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = isUwp ? 16d : 14d,
                TranslationY = isUwp ? -500d : -4000d,
                Format = "hh:mm tt"
            };
            notificationTimePicker.PropertyChanged += NotificationTimePicker_PropertyChanged;
            notificationTimePicker.Focused += NotificationTimePicker_Focused;
            notificationTimePicker.SetBinding(VisualElement.IsEnabledProperty, "EnablePreferenceTimePicker");
            if (isUwp)
            {
                notificationTimePicker.TranslationX = -500d;
            }

            var restaurantTimeStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 45d,
                MinimumHeightRequest = 45d
            };
            var restaurantTimeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            restaurantTimeTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnPreferenceTimePickerCommand");
            restaurantTimeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: notificationTimePicker));
            restaurantTimeStack.GestureRecognizers.Add(restaurantTimeTap);

            var restaurantTimeLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                TextColor = (Color)Application.Current.Resources["DarkBlueColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = isUwp ? 18d : 16d
            };
            restaurantTimeLabel.SetBinding(Label.TextProperty, "PreferenceTimeLabel");
            restaurantTimeStack.Children.Add(restaurantTimeLabel);
            restaurantTimeStack.Children.Add(new BoxView
            {
                Color = (Color)Application.Current.Resources["GreyColor"],
                HeightRequest = 2d,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            restaurantDetailsStack.Children.Add(restaurantTimeStack);
            restaurantDetailsStack.Children.Add(notificationTimePicker);

            restaurantStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(16, 16, 16, 0)
            };
            restaurantStack.Children.Add(restaurantHeaderContainer);
            restaurantStack.Children.Add(restaurantDetailsStack);

            // Preferences list
            theListView = new ListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                IsGroupingEnabled = true,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = isUwp ? LayoutOptions.FillAndExpand : LayoutOptions.CenterAndExpand,
                SelectionMode = ListViewSelectionMode.None,
                BackgroundColor = Color.White
            };
            theListView.SetBinding(ListView.ItemsSourceProperty, "Grouped");
            theListView.SetBinding(Xamarin.Forms.Skeleton.Skeleton.IsBusyProperty, "ShowShimmer");
            var shimmerAnimation = new Xamarin.Forms.Skeleton.DefaultAnimationExtension { Source = AnimationTypes.Fade };
            theListView.SetValue(Xamarin.Forms.Skeleton.Skeleton.AnimationProperty, shimmerAnimation.ProvideValue(null));
            theListView.SetValue(Xamarin.Forms.Skeleton.Skeleton.BackgroundColorProperty, Color.FromHex("#BBBBBB"));
            theListView.SetValue(Xamarin.Forms.Skeleton.Skeleton.IsParentProperty, true);
            theListView.GroupHeaderTemplate = new DataTemplate(LoadGroupHeaderTemplate);
            theListView.ItemTemplate = new DataTemplate(LoadItemTemplate);

            var contentStack = new StackLayout
            {
                Margin = new Thickness(0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0)
            };
            contentStack.Children.Add(lunchStack);
            contentStack.Children.Add(restaurantStack);
            contentStack.Children.Add(theListView);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Content = contentStack
            };

            var frame = new Frame
            {
                HasShadow = false,
                Margin = new Thickness(16, 16, 16, 16),
                CornerRadius = 4f,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Content = scrollView
            };
            AbsoluteLayout.SetLayoutBounds(frame, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(frame, AbsoluteLayoutFlags.All);

            var rootLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            rootLayout.Children.Add(frame);

            Content = rootLayout;
        }
    }
}
