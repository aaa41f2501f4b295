/*
 * Builds the group chat page, binds it to a new GroupChatPageViewModel, and reacts to that view
 * model's chat-message-clicked notification by dismissing the keyboard and scrolling the message
 * list to its last item. On first appearance it shrinks one label's font by 3 points, once only.
 * It can also build a list cell template for group members, placing an image button, a name label
 * and an admin-flag label in three grid columns with font sizes chosen per platform.
 */
using jalvoVan.Core.Services;
using jalvoVan.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupChatPage : ContentPage
    {
        public GroupChatPage()
        {
            InitializeComponent();
            // The same instance is bound and passed to the subscription, so the scroll handler
            // reads the list this page displays.
            var vm = new GroupChatPageViewModel();
            BindingContext = vm;


            ConsumeChatClicked(vm);
        }

        /// <summary>
        /// Keeps repeated OnAppearing calls, such as returning to the page, from shrinking the
        /// label again each time.
        /// </summary>
        private bool _labelLoggedFontAdjusted;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_labelLoggedFontAdjusted)
            {
                // Example: a font size of 17 becomes 14 on the first appearance and stays 14
                // afterwards.
                LabelLogged.FontSize = LabelLogged.FontSize - 3;
                _labelLoggedFontAdjusted = true;
            }
        }

        private void ConsumeChatClicked(GroupChatPageViewModel viewModel)
        {
            // The lambda's vm argument is the sender, but the handler ignores it and uses the
            // viewModel captured from the constructor.
            MessagingCenter.Subscribe<GroupChatPageViewModel>(this, MessageNotifications.MSG_CHAT_MESSAGE_CLICKED, async (vm) =>
            {
                await DismissKeyBoard("GroupChatPage");
                // This check runs after the keyboard is dismissed, so the dismissal still happens
                // even when there is no list to scroll.
                if (ListViewMessage is null)
                {
                    return;
                }

                // Count serves as one past the last index: with 5 messages the page scrolls to
                // index 4, and an empty list skips scrolling.
                int lastIndex = viewModel.MessageList.Count;
                if (lastIndex != 0)
                {
                    ListViewMessage.ScrollTo(viewModel.MessageList[lastIndex - 1], ScrollToPosition.End, true);
                }

            });
        }

        /// <summary>
        /// Android and iOS get 14, UWP gets 16, and any other platform gets 0.
        /// </summary>
        private static double GetMemberFontSize()
        {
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

        private DataTemplate CreateMemberTemplate()
        {
            // The factory builds a fresh grid for each cell, and its bindings resolve against each
            // item's MemberImage, Name and AdminFlag properties.
            return new DataTemplate(() =>
            {
                var grid = new Grid { Margin = new Thickness(12, 0, 12, 0) };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // The width left after the auto-sized image column is split 4:2, so 300 units
                // gives 200 to the name and 100 to the admin flag.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                // A corner radius of half the 30-unit size makes the image round.
                var memberImage = new ImageButton
                {
                    HeightRequest = 30,
                    CornerRadius = 15,
                    WidthRequest = 30,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.Fill
                };
                memberImage.SetBinding(ImageButton.SourceProperty, "MemberImage");
                Grid.SetColumn(memberImage, 0);
                Grid.SetRow(memberImage, 0);
                grid.Children.Add(memberImage);

                var memberName = new Label
                {
                    FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.FromHex("#2AACE2"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = GetMemberFontSize()
                };
                memberName.SetBinding(Label.TextProperty, "Name");
                Grid.SetColumn(memberName, 1);
                Grid.SetRow(memberName, 0);
                grid.Children.Add(memberName);

                var adminFlag = new Label
                {
                    FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                    TextColor = (Color)Application.Current.Resources["GreyColor"],
                    Margin = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = GetMemberFontSize()
                };
                adminFlag.SetBinding(Label.TextProperty, "AdminFlag");
                Grid.SetColumn(adminFlag, 2);
                Grid.SetRow(adminFlag, 0);
                grid.Children.Add(adminFlag);

                return new ViewCell { View = grid };
            });
        }
    }
}
