/*
 * Presents a date-and-time-slot picker page. The constructor picks one of two time views by
 * platform and binds a view model built with the page's Navigation. Tapping a slot button stores
 * that slot's string in the view model's SelectedItem and then awaits the view model's IsBooked
 * check. During the check the page shows a spinner and disables input. CreateTimeSlotTemplate
 * builds each slot cell in code, and FindResource resolves its styles from the page first, then
 * the application.
 */
using jalvoVan.Services.ViewModels;
using Xamarin.Forms;
using System;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views/DateAndTimeSlotPage.xaml")]
    public partial class DateAndTimeSlotPage : ContentPage
    {
        /// <summary>
        /// Same instance as BindingContext, kept so the click handler and IsBooked can reach the
        /// view model directly.
        /// </summary>
        private DateAndTimeSlotPageViewModel _dateandtimeslotpageViewModel;
        public DateAndTimeSlotPage()
        {
            InitializeComponent();
            // Android shows timeview and every other platform shows timecal, so exactly one of the
            // two is visible.
            if(Device.RuntimePlatform== Device.Android)
            {
                timeview.IsVisible = true;
                timecal.IsVisible = false;
            }
            else
            {
                timeview.IsVisible = false;
                timecal.IsVisible = true;
            }
            // Runs after InitializeComponent, so the XAML bindings resolve against this view model
            // once BindingContext is set.
            _dateandtimeslotpageViewModel = new DateAndTimeSlotPageViewModel(Navigation);
            BindingContext = _dateandtimeslotpageViewModel;
        }

        public void TimeButton_Clicked(object sender, EventArgs e)
        {
            var pressedButton = (Button)sender;
            // The template binds CommandParameter to TimeSlots, so the cast relies on that bound
            // value being a string; any other type throws InvalidCastException here.
            var TimeSlotID = (string)pressedButton.CommandParameter;
            _dateandtimeslotpageViewModel.SelectedItem = TimeSlotID;
            // IsBooked is async void, so this handler returns as soon as the first await starts,
            // not when the check ends.
            IsBooked();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        async void IsBooked()
        {
            spinner.IsRunning = true;
            spinner.IsVisible = true;
            // Disabling ContentGrid and Loading stops further taps while the check runs; if the
            // awaited call throws, the lines after it are skipped and the page stays disabled with
            // the spinner shown.
            ContentGrid.IsEnabled = false;
            Loading.IsEnabled = false;

            await _dateandtimeslotpageViewModel.IsBooked();

            Loading.IsEnabled = true;
            ContentGrid.IsEnabled = true;
            spinner.IsRunning = false;
            spinner.IsVisible = false;
        }

        private DataTemplate CreateTimeSlotTemplate()
        {
            return new DataTemplate(() =>
            {
                var timeButton = new Button
                {
                    StyleId = "TimeButton",
                    Margin = new Thickness(0, 0),
                    BackgroundColor = Color.Transparent,
                    BorderWidth = 1,
                    CornerRadius = 18,
                    FontFamily = (string)FindResource("IntelRegularFont"),
                    HeightRequest = 36,
                    MinimumHeightRequest = 36,
                    HorizontalOptions = LayoutOptions.Center,
                    Style = (Style)FindResource("Font14_label_DarkBlack_regulr"),
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0)
                };
                // Every button built by this template routes its click to TimeButton_Clicked,
                // which reads the slot back from CommandParameter.
                timeButton.Clicked += TimeButton_Clicked;
                timeButton.SetBinding(Button.CommandParameterProperty, "TimeSlots");
                timeButton.SetBinding(Button.TextProperty, "TimeSlots");
                timeButton.SetBinding(VisualElement.WidthRequestProperty, "SlotWidth");

                // Platforms other than Android, iOS and UWP keep the font size set by the applied
                // style.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                    case Device.iOS:
                        timeButton.FontSize = 14;
                        break;
                    case Device.UWP:
                        timeButton.FontSize = 16;
                        break;
                }

                // IsSelected true gives a dark blue fill with white text, and the matching false
                // trigger below gives a white fill with a grey border.
                var selectedTrigger = new DataTrigger(typeof(Button))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "True"
                };
                selectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("DarkBlueColor") });
                selectedTrigger.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = FindResource("DarkBlueColor") });
                selectedTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = FindResource("WhiteColor") });
                timeButton.Triggers.Add(selectedTrigger);

                var notSelectedTrigger = new DataTrigger(typeof(Button))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "False"
                };
                notSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("WhiteColor") });
                notSelectedTrigger.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = FindResource("GreyColor") });
                notSelectedTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = FindResource("DarkBlackColor") });
                timeButton.Triggers.Add(notSelectedTrigger);

                var waitingTrigger = new DataTrigger(typeof(Button))
                {
                    Binding = new Binding("IsWaiting"),
                    Value = "True"
                };
                // While IsWaiting is true the fill comes from the item's BgColor through a
                // binding, not from a fixed resource.
                waitingTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new Binding("BgColor") });
                waitingTrigger.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = FindResource("GreyColor") });
                waitingTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = FindResource("DarkBlackColor") });
                timeButton.Triggers.Add(waitingTrigger);

                var layout = new StackLayout();
                layout.Children.Add(timeButton);

                // The button sits inside a StackLayout wrapped in a ViewCell, which is the cell
                // form a ListView-style control expects.
                return new ViewCell { View = layout };
            });
        }

        private object FindResource(string key)
        {
            // Page-level resources override application ones; if the key is in neither, the
            // application dictionary indexer throws KeyNotFoundException.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
