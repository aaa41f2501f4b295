/*
 * Builds in code the visual tree for one desk's lighting controls. The result is a tappable frame
 * whose content switches between a collapsed row and an expanded panel through the IsExpanded
 * binding. The expanded panel holds a header with delete and edit buttons, a title row, and two
 * slider sections, one for brightness and one for colour. Each slider section pairs its slider
 * with a horizontally scrolling row of preset buttons. Static helpers build each repeated piece,
 * read shared styles and colours from application resources, and pick per-platform sizes and
 * margins through OnPlatformValue.
 */
using System;
using Xamarin.Forms;
using jalvoVan.Core.Controls;
using jalvoVan.Core.Converters;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.Resources;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    public partial class LightDeskCell : Helpers.BaseTemplate
    {
        LightDeskCell lightDeskCell;
        Button del;
        Button edit;
        Slider lightLevelSlider;
        RepeaterView brightnessRepeater;
        Slider lightColorSlider;
        RepeaterView colorRepeater;

        public event EventHandler<int> DeskDeleted;
        public event EventHandler<int> DeskEditted;

        /// <summary>
        /// Creates the button template once so both repeaters share it, and registers it and the
        /// UWP label style in the frame's resources so child views can find them by key. Setting
        /// View to the frame at the end is what makes the built tree the cell's content.
        /// </summary>
        void InitializeComponent()
        {
            var boolToInverse = new BooleanInverseConverter();

            var uwpLabelStyle = new Style(typeof(Label));
            uwpLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = OnPlatformValue(24d, 24d, 26d) });
            uwpLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = AppResource("DarkBlackColor") });
            uwpLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = AppResource("IntelBoldFont") });

            var buttonTemplate = CreateLightButtonTemplate();

            var frame = new Frame
            {
                HasShadow = false,
                BackgroundColor = (Color)AppResource("WhiteColor"),
                CornerRadius = 4,
                Margin = new Thickness(16, 4),
                Padding = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_Tapped;
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            tap.NumberOfTapsRequired = 1;
            frame.GestureRecognizers.Add(tap);
            frame.Resources.Add("ewcButtonTemplate", buttonTemplate);
            frame.Resources.Add(new ResourceDictionary
            {
                { "boolToInverse", boolToInverse },
                { "UWP_Font24_label_DarkBold", uwpLabelStyle }
            });

            var content = new StackLayout { Margin = 0, Padding = 0, Spacing = 0 };

            // Collapsed view: icon, desk number and default marker
            var collapsedRow = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = 0, Spacing = 12 };
            collapsedRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExpanded", converter: boolToInverse));
            collapsedRow.Children.Add(CreateDeskIcon());
            var numberLabel = new Label
            {
                Style = (Style)AppResource("Font16_label_DarkBlack_regulr"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            numberLabel.SetBinding(Label.TextProperty, "CubicNumber");
            collapsedRow.Children.Add(numberLabel);
            var defaultLabel = new Label
            {
                Style = (Style)AppResource("Font14_label_Grey"),
                Text = AppResources.DefaultText,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            defaultLabel.SetBinding(VisualElement.IsVisibleProperty, "IsDefaultDesk");
            collapsedRow.Children.Add(defaultLabel);
            content.Children.Add(collapsedRow);

            // Expanded view
            var expandedPanel = new StackLayout { Orientation = StackOrientation.Vertical, Margin = 0, Spacing = 6 };
            expandedPanel.SetBinding(VisualElement.IsVisibleProperty, "IsExpanded");

            var headerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = 0,
                Spacing = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            var detailsIcon = CreateDeskIcon();
            detailsIcon.Source = ImageSource.FromFile("User.png");
            headerRow.Children.Add(detailsIcon);
            headerRow.Children.Add(new Label
            {
                Style = (Style)AppResource("Font14_label_DarkBlack_regulr"),
                Text = AppResources.DeskDetails,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            });

            var buttonRow = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 12,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            buttonRow.SetBinding(VisualElement.IsVisibleProperty, "IsEditable");
            del = CreateIconButton("delete_group.png", LayoutOptions.EndAndExpand, boolToInverse);
            del.Clicked += del_Clicked;
            buttonRow.Children.Add(del);
            edit = CreateIconButton("edit_group.png", LayoutOptions.End, boolToInverse);
            edit.Clicked += edit_Clicked;
            buttonRow.Children.Add(edit);
            headerRow.Children.Add(buttonRow);
            expandedPanel.Children.Add(headerRow);

            var titleRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(35, 0, 0, 0),
                Spacing = 12
            };
            var titleLabel = new Label
            {
                Style = OnPlatformValue((Style)AppResource("Font24_DarkBlack_Bold"), (Style)AppResource("Font24_DarkBlack_Bold"), uwpLabelStyle),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                Padding = 0
            };
            titleLabel.SetBinding(Label.TextProperty, "CubicNumber");
            titleRow.Children.Add(titleLabel);
            var titleDefaultLabel = new Label
            {
                Style = (Style)AppResource("Font14_label_Grey"),
                Text = AppResources.DefaultText,
                Margin = new Thickness(0, 0, 0, 3),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End,
                Padding = 0
            };
            titleDefaultLabel.SetBinding(VisualElement.IsVisibleProperty, "IsDefaultDesk");
            titleRow.Children.Add(titleDefaultLabel);
            expandedPanel.Children.Add(titleRow);

            lightLevelSlider = new Slider
            {
                Maximum = 95,
                Minimum = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            lightLevelSlider.SetBinding(Slider.ValueProperty, new Binding("LightLevelElement", BindingMode.TwoWay));
            lightLevelSlider.DragCompleted += lightLevelSlider_DragCompleted;
            lightLevelSlider.MinimumTrackColor = Color.FromHex("#6699FF");
            lightLevelSlider.MaximumTrackColor = Color.FromHex("#BBBBBB");
            lightLevelSlider.ThumbColor = Color.FromHex("#6699FF");
            brightnessRepeater = CreateButtonRepeater("BrightnessButtons", buttonTemplate);

            lightColorSlider = new Slider
            {
                Maximum = 4500,
                Minimum = 2600,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            lightColorSlider.SetBinding(Slider.ValueProperty, new Binding("LightColorElement", BindingMode.TwoWay));
            lightColorSlider.DragCompleted += lightColorSlider_DragCompleted;
            lightColorSlider.MinimumTrackColor = (Color)AppResource("LightVioletColor");
            lightColorSlider.MaximumTrackColor = (Color)AppResource("GreyColor");
            lightColorSlider.ThumbColor = (Color)AppResource("LightVioletColor");
            colorRepeater = CreateButtonRepeater("ColorButtons", buttonTemplate);

            var sliderPanel = new StackLayout { Margin = new Thickness(4, 0), Padding = 0 };
            sliderPanel.Children.Add(CreateSliderSection("IsBrightSliderVisible", AppResources.Brightness, lightLevelSlider, brightnessRepeater));
            sliderPanel.Children.Add(CreateSliderSection("IsColorSliderVisible", AppResources.Color, lightColorSlider, colorRepeater));
            expandedPanel.Children.Add(sliderPanel);
            content.Children.Add(expandedPanel);

            frame.Content = content;
            lightDeskCell = this;
            View = frame;
        }

        /// <summary>
        /// Looks up an application-level resource by key; callers cast the result, so a value of
        /// the wrong type fails at that cast.
        /// </summary>
        static object AppResource(string key) => Application.Current.Resources[key];

        /// <summary>
        /// Returns the argument matching the running platform. Any other platform gets default(T):
        /// for example, a null Style for the title label, 0 for the button sizes, or a zero
        /// Thickness for margins.
        /// </summary>
        static T OnPlatformValue<T>(T android, T iOS, T uwp)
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
                    return default(T);
            }
        }

        /// <summary>
        /// A 20 by 20 icon whose image comes from the IsTririga triggers. It is used in the
        /// collapsed row, and in the header, where the caller also sets User.png directly.
        /// </summary>
        static Image CreateDeskIcon()
        {
            var icon = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 20,
                WidthRequest = 20
            };
            icon.Triggers.Add(CreateTririgaTrigger("True", "User.png"));
            icon.Triggers.Add(CreateTririgaTrigger("False", "Star.png"));
            return icon;
        }

        /// <summary>
        /// While the bound IsTririga value matches the given string, the setter replaces the image
        /// source with the given file.
        /// </summary>
        static DataTrigger CreateTririgaTrigger(string value, string source)
        {
            var trigger = new DataTrigger(typeof(Image)) { Binding = new Binding("IsTririga"), Value = value };
            trigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile(source) });
            return trigger;
        }

        /// <summary>
        /// The button is 32 units square on Android and iOS and 36 on UWP. It is hidden whenever
        /// IsTririga is true; since its caller's row also binds to IsEditable, it shows only for
        /// editable desks that are not Tririga.
        /// </summary>
        static Button CreateIconButton(string image, LayoutOptions horizontalOptions, IValueConverter boolToInverse)
        {
            var button = new Button { Style = (Style)AppResource("BlueButton") };
            button.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTririga", converter: boolToInverse));
            button.ImageSource = ImageSource.FromFile(image);
            button.WidthRequest = OnPlatformValue(32d, 32d, 36d);
            button.HeightRequest = OnPlatformValue(32d, 32d, 36d);
            button.HorizontalOptions = horizontalOptions;
            button.VerticalOptions = LayoutOptions.Center;
            return button;
        }

        /// <summary>
        /// Binds the item list two-way to the given path, lays the items out horizontally at a
        /// height of 50, and draws each item with the shared template.
        /// </summary>
        static RepeaterView CreateButtonRepeater(string itemsPath, DataTemplate template)
        {
            var repeater = new RepeaterView();
            repeater.SetBinding(RepeaterView.ItemsSourceProperty, new Binding(itemsPath, BindingMode.TwoWay));
            repeater.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            repeater.HeightRequest = 50;
            repeater.BackgroundColor = Color.Transparent;
            repeater.ItemTemplate = template;
            return repeater;
        }

        /// <summary>
        /// The section's visibility follows the given boolean path. This overwrites the slider's
        /// Margin, so on iOS, for example, the slider always ends up with 8, 8, 8, 0.
        /// </summary>
        static StackLayout CreateSliderSection(string visibilityPath, string title, Slider slider, RepeaterView repeater)
        {
            var section = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            section.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath, BindingMode.TwoWay));
            section.Children.Add(new Label
            {
                Text = title,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)AppResource("Font16_label_DarkBlack_regulr")
            });
            slider.Margin = OnPlatformValue(new Thickness(-6, 8, 0, 0), new Thickness(8, 8, 8, 0), new Thickness(0, 12, 0, 0));
            section.Children.Add(slider);
            section.Children.Add(new ScrollView
            {
                Margin = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                Orientation = ScrollOrientation.Horizontal,
                Padding = OnPlatformValue(new Thickness(0), new Thickness(0), new Thickness(0, 0, 0, 20)),
                Content = repeater
            });
            return section;
        }
    }
}
