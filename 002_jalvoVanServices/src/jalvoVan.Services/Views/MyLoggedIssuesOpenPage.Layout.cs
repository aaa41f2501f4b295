/*
 * Builds the open-issues page in code: an AbsoluteLayout layers an empty-state card, the issue
 * list with a toast, and a delete overlay, each shown by bound view-model flags.
 */
using jalvoVan.Services.ViewModels;
using Prism.Navigation;
using System.Net.NetworkInformation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.Resources;
using Xamarin.Forms.Skeleton;
using jalvoVan.Services.Converters;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton.Animations;

namespace jalvoVan.Services.Views
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyLoggedIssuesOpenPage : ContentPage
    {
        /// <summary>
        /// Children added later draw on top, so the delete overlay, added last, covers everything.
        /// Each template loader's slot 0 is filled only after its DataTemplate exists.
        /// </summary>
        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("OpenListIssuePage", this);
            if (StyleId == null)
            {
                StyleId = "OpenListIssuePage";
            }
            OpenListIssuePage = this;

            Resources = new ResourceDictionary
            {
                { "stringToboolConverter", new StringToBoolConverter() },
                { "statusToImageConverter", new StatusToImageConverter() },
                { "imageToBoolConverter", new ImageToBoolConverter() }
            };
            Title = "Open";
            BackgroundImage = Device.RuntimePlatform == Device.UWP ? "" : "BackgroundGloss.png";

            var rootLayout = new AbsoluteLayout();
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    rootLayout.Margin = new Thickness(0, 44, 0, -50);
                    break;
                case Device.Android:
                    rootLayout.Margin = new Thickness(0, 4, 0, 4);
                    break;
                case Device.UWP:
                    rootLayout.Margin = new Thickness(-10, 4, 10, 50);
                    break;
            }

            var backgroundImage = new Image
            {
                Source = ImageSource.FromFile("BackgroundGloss.png"),
                Aspect = Aspect.AspectFill,
                IsVisible = Device.RuntimePlatform == Device.iOS
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            rootLayout.Children.Add(backgroundImage);

            var emptyFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(16),
                CornerRadius = 4,
                HasShadow = false,
                BackgroundColor = (Color)Application.Current.Resources["WhiteColor"]
            };
            AbsoluteLayout.SetLayoutFlags(emptyFrame, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(emptyFrame, new Rectangle(1, 1, 1, 1));
            emptyFrame.SetBinding(VisualElement.IsVisibleProperty, "IsGridViewVisible");

            var emptyGrid = new Grid { Margin = new Thickness(0) };
            emptyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4.1, GridUnitType.Star) });
            emptyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5.9, GridUnitType.Star) });

            var blankIssueImage = new Image
            {
                Source = ImageSource.FromFile("blank_issue_page.png"),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(blankIssueImage, 0);
            emptyGrid.Children.Add(blankIssueImage);

            var textGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(textGrid, 1);
            textGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6.2, GridUnitType.Star) });
            textGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3.8, GridUnitType.Star) });

            var greetingLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(greetingLayout, 0);

            var userNameLabel = new Label
            {
                Style = (Style)Application.Current.Resources["Font24_label_DarkBlue"],
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)Application.Current.Resources["TooDarkBlueColor"]
            };
            userNameLabel.SetBinding(Label.TextProperty, "UserName");
            greetingLayout.Children.Add(userNameLabel);

            var openIssueTextOneLabel = new Label
            {
                Text = AppResources.OpenIssueTextOne,
                TextColor = (Color)Application.Current.Resources["DarkGreyColor"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                Margin = new Thickness(50, 0, 50, 0),
                FontSize = Device.RuntimePlatform == Device.UWP ? 16 : 14
            };
            greetingLayout.Children.Add(openIssueTextOneLabel);
            textGrid.Children.Add(greetingLayout);

            var noteLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 15, 0, 0),
                Padding = new Thickness(0),
                Spacing = 0
            };
            Grid.SetRow(noteLayout, 1);

            var openIssueTextTwoLabel = new Label
            {
                Text = AppResources.OpenIssueTextTwo,
                TextColor = (Color)Application.Current.Resources["DarkGreyColor"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(30, 10, 30, 0),
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                IsVisible = false,
                FontSize = Device.RuntimePlatform == Device.UWP ? 18 : 16
            };
            noteLayout.Children.Add(openIssueTextTwoLabel);
            textGrid.Children.Add(noteLayout);

            emptyGrid.Children.Add(textGrid);
            emptyFrame.Content = emptyGrid;
            rootLayout.Children.Add(emptyFrame);

            var listLayout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutBounds(listLayout, new Rectangle(1, 1, 1, 1));
            listLayout.SetBinding(VisualElement.IsVisibleProperty, "IsListIssueVisible");
            AbsoluteLayout.SetLayoutFlags(listLayout, AbsoluteLayoutFlags.All);
            if (Device.RuntimePlatform == Device.UWP)
            {
                listLayout.Margin = new Thickness(5, 0, 5, 0);
            }

            var issuesListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                SeparatorColor = Color.Transparent,
                BackgroundColor = Color.Transparent
            };
            issuesListView.SetBinding(ListView.ItemsSourceProperty, "OpenIssuesList", BindingMode.TwoWay);
            issuesListView.SetBinding(ListView.FooterProperty, ".");
            issuesListView.SetValue(Skeleton.IsParentProperty, true);
            issuesListView.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            var shimmerAnimation = ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
            issuesListView.SetValue(Skeleton.AnimationProperty, shimmerAnimation);

            var itemTemplateLoader = new IssueItemTemplateLoader();
            itemTemplateLoader.parentValues = new object[] { null, issuesListView, listLayout, rootLayout, this };
            itemTemplateLoader.root = this;
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues[0] = itemTemplate;
            issuesListView.ItemTemplate = itemTemplate;

            var footerTemplateLoader = new IssueFooterTemplateLoader();
            footerTemplateLoader.parentValues = new object[] { null, issuesListView, listLayout, rootLayout, this };
            footerTemplateLoader.root = this;
            var footerTemplate = new DataTemplate(footerTemplateLoader.LoadDataTemplate);
            footerTemplateLoader.parentValues[0] = footerTemplate;
            issuesListView.FooterTemplate = footerTemplate;

            listLayout.Children.Add(issuesListView);

            var toastFrame = new Frame
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 60,
                BackgroundColor = Color.FromHex("#323232"),
                Padding = new Thickness(0),
                CornerRadius = 3,
                Margin = new Thickness(10, 5, 10, 5)
            };
            toastFrame.SetBinding(VisualElement.IsVisibleProperty, "IsToastVisible");

            var toastLabel = new Label
            {
                Margin = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["Font14_label_White"]
            };
            toastLabel.SetBinding(Label.TextProperty, "ToastDisplayMsg");
            toastFrame.Content = toastLabel;
            listLayout.Children.Add(toastFrame);

            rootLayout.Children.Add(listLayout);

            var deletePopUp = new ContentView { BackgroundColor = Color.FromHex("#C0808080") };
            AbsoluteLayout.SetLayoutBounds(deletePopUp, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(deletePopUp, AbsoluteLayoutFlags.All);
            deletePopUp.SetBinding(VisualElement.IsVisibleProperty, "IsDeleteRequestPopUpVisible");
            var cancelDelete = new Button { Text = AppResources.CancelText, BackgroundColor = Color.FromHex("#F3F3F3"), TextColor = Color.FromHex("#555555"), HorizontalOptions = LayoutOptions.EndAndExpand };
            cancelDelete.SetBinding(Button.CommandProperty, "CancelDeleteCommand");
            var proceedDelete = new Button { Text = AppResources.ProceedText, BackgroundColor = Color.FromHex("#29B0ED"), TextColor = (Color)Application.Current.Resources["WhiteColor"] };
            proceedDelete.SetBinding(Button.CommandProperty, "ProceedDeleteCommand");
            deletePopUp.Content = new StackLayout
            {
                Padding = new Thickness(16),
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 270,
                Children =
                {
                    new Label { Text = AppResources.DeleteText, TextColor = Color.Black },
                    new Label { Text = AppResources.AreYouSureText, TextColor = Color.Black },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { cancelDelete, proceedDelete } }
                }
            };
            rootLayout.Children.Add(deletePopUp);
            Content = rootLayout;
        }
    }
}
