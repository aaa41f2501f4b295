/*
 * Sets up a page for picking a date and time slot. The constructor loads the XAML layout, binds
 * the page to the shared date-and-time-slot view model from the locator and attaches an embedded
 * stylesheet. A template builder produces one rounded button per time-slot item, whose colours
 * follow the item's selection and waiting flags. Colours, fonts and styles come from a lookup that
 * checks the page's resources first, then the application's.
 */
using jalvoVan.Core.Resources;
using jalvoVan.Services.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class DateAndTimeSlotPage : ContentPage
    {
        public DateAndTimeSlotPage()
        {
            InitializeComponent();

            // Set after InitializeComponent, so the bindings declared in XAML resolve against this
            // shared view model instance.
            this.BindingContext = ViewModelLocator.Instance.DateAndTimeSlot;

            Init();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void Init()
        {
            // Reads the calendar header stylesheet from a resource embedded in this page's
            // assembly. Adding it to the page's Resources applies its rules to this page's
            // elements.
            StyleSheet s = (StyleSheet)StyleSheet.FromAssemblyResourceStream(typeof(DateAndTimeSlotPage).Assembly,
             Constants.CUSTOM_CALENDER_HEADER_CODE_STYLE_FILE_PATH);
           
            this.Resources.Add(s);
        }

        private DataTemplate CreateTimeSlotTemplate()
        {
            // The factory runs once per cell the list creates, so each cell gets its own button,
            // triggers and Clicked subscription.
            return new DataTemplate(() =>
            {
                var eventTimeButton = new Button
                {
                    StyleId = "EventTimeButton",
                    Margin = new Thickness(0, 0),
                    TextColor = (Color)GetStaticResource("DarkBlackColor"),
                    BackgroundColor = Color.Transparent,
                    BorderColor = (Color)GetStaticResource("GreyColor"),
                    BorderWidth = 1,
                    CornerRadius = 18,
                    FontFamily = (string)GetStaticResource("IntelRegularFont"),
                    HeightRequest = 36,
                    MinimumHeightRequest = 36,
                    HorizontalOptions = LayoutOptions.Center,
                    Style = (Style)GetStaticResource("Font14_label_DarkBlack_regulr"),
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0),
                    FontSize = Device.RuntimePlatform == Device.UWP ? 16 : 14
                };
                eventTimeButton.Clicked += EventTimeButton_Clicked;
                // Binding "." passes the whole slot item as the command parameter, not just its
                // text.
                eventTimeButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                eventTimeButton.SetBinding(Button.TextProperty, new Binding("TimeSlots"));
                // Width comes from each item's SlotWidth, so slots in one list can have different
                // widths.
                eventTimeButton.SetBinding(VisualElement.WidthRequestProperty, new Binding("SlotWidth"));

                // The True and False triggers on IsSelected switch the button between a dark blue
                // fill with white text and a white fill with grey border and dark text.
                var selectedTrigger = new DataTrigger(typeof(Button))
                {
                    Binding = new Binding("IsSelected", BindingMode.TwoWay),
                    Value = "True"
                };
                selectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = GetStaticResource("DarkBlueColor") });
                selectedTrigger.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = GetStaticResource("DarkBlueColor") });
                selectedTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = GetStaticResource("WhiteColor") });
                eventTimeButton.Triggers.Add(selectedTrigger);

                var notSelectedTrigger = new DataTrigger(typeof(Button))
                {
                    Binding = new Binding("IsSelected", BindingMode.TwoWay),
                    Value = "False"
                };
                notSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = GetStaticResource("WhiteColor") });
                notSelectedTrigger.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = GetStaticResource("GreyColor") });
                notSelectedTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = GetStaticResource("DarkBlackColor") });
                eventTimeButton.Triggers.Add(notSelectedTrigger);

                // While IsWaiting is true, the background is bound to the item's own BgColor
                // rather than a fixed resource.
                var waitingTrigger = new DataTrigger(typeof(Button))
                {
                    Binding = new Binding("IsWaiting"),
                    Value = "True"
                };
                waitingTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new Binding("BgColor") });
                waitingTrigger.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = GetStaticResource("GreyColor") });
                waitingTrigger.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = GetStaticResource("DarkBlackColor") });
                eventTimeButton.Triggers.Add(waitingTrigger);

                var layout = new StackLayout();
                layout.Children.Add(eventTimeButton);

                return new ViewCell { View = layout };
            });
        }

        /// <summary>
        /// Page-level keys override application-level keys with the same name. Returns null when
        /// neither dictionary has the key, and unboxing null to Color throws, so every Color key
        /// the template uses must be defined.
        /// </summary>
        private object GetStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
