/*
 * Builds a group chat page that renders the chat's HTML (its googlemap value) in a web view, and
 * can build rows for a member list in code. Each row is a four-column grid holding a member's
 * image, name, restaurant choice and preferred time, all bound by property name to the row's item.
 * The rows' labels take their font family from page or application resources and their font size
 * from the current platform.
 */
using jalvoVan.Core.Models;
using jalvoVan.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;


namespace jalvoVan.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupChatPage : ContentPage
	{
		/// <summary>
		/// Only loads the XAML layout; no binding context or web view source is set here.
		/// </summary>
		public GroupChatPage ()
		{
            
            InitializeComponent ();
		}

        public GroupChatPage(Chat chat)
        {
            InitializeComponent();
            // The chat serves as the binding context and as the web view's HTML source, so a null
            // chat leaves BindingContext null and the next line throws.
            this.BindingContext = chat;
            var source = new HtmlWebViewSource();
            source.Html = (BindingContext as Chat).googlemap;
            chatWebView.Source = source;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private DataTemplate CreateMemberTemplate()
        {
            // The factory overload makes the template call CreateMemberCell once per cell it
            // needs, so each row gets its own grid and controls.
            return new DataTemplate(CreateMemberCell);
        }

        private object CreateMemberCell()
        {
            var grid = new Grid
            {
                Margin = new Thickness(12, 0, 12, 0)
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The image column sizes to its content, and the rest of the width splits 3:2:2; with
            // 280 units left over, the name gets 120 and the restaurant and time columns get 80
            // each.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var memberImage = new ImageButton
            {
                HeightRequest = 30,
                CornerRadius = 15,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.Fill
            };
            // These string paths resolve against each row's bound item, so the item needs
            // properties with exactly these names.
            memberImage.SetBinding(ImageButton.SourceProperty, "MemberImage");
            Grid.SetColumn(memberImage, 0);
            Grid.SetRow(memberImage, 0);
            grid.Children.Add(memberImage);

            var nameLabel = new Label
            {
                FontFamily = GetRegularFont(),
                TextColor = new Color(0.16470588743686676, 0.6745098233222961, 0.886274516582489, 1),
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = GetListFontSize()
            };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            Grid.SetColumn(nameLabel, 1);
            Grid.SetRow(nameLabel, 0);
            grid.Children.Add(nameLabel);

            var restaurantLabel = new Label
            {
                FontFamily = GetRegularFont(),
                TextColor = Color.Black,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = GetListFontSize()
            };
            restaurantLabel.SetBinding(Label.TextProperty, "RestaurantChoice");
            Grid.SetColumn(restaurantLabel, 2);
            Grid.SetRow(restaurantLabel, 0);
            grid.Children.Add(restaurantLabel);

            var timeLabel = new Label
            {
                TextColor = Color.Black,
                FontFamily = GetRegularFont(),
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = GetListFontSize()
            };
            timeLabel.SetBinding(Label.TextProperty, "PreferedTime");
            Grid.SetColumn(timeLabel, 3);
            Grid.SetRow(timeLabel, 0);
            grid.Children.Add(timeLabel);

            return new ViewCell { View = grid };
        }

        private string GetRegularFont()
        {
            object font;
            // Page resources are checked before application resources, so a page-level
            // "IntelRegularFont" overrides an app-wide one.
            if (Resources != null && Resources.TryGetValue("IntelRegularFont", out font))
                return font as string;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue("IntelRegularFont", out font))
                return font as string;
            // Returned when the key is found in neither place or its value is not a string; a null
            // FontFamily leaves the label on the platform's default font.
            return null;
        }

        private static double GetListFontSize()
        {
            // Android and iOS both get 14 and UWP gets 16; any other platform gets 0.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                case Device.iOS:
                    return 14;
                case Device.UWP:
                    return 16;
                default:
                    return 0;
            }
        }
    }
}
