/*
 * Builds the incomplete-appointments page in code: an absolute layout stacks a background image,
 * an empty-state frame, a paginated pull-to-refresh list with skeleton loading, and a busy
 * overlay. All of them bind to properties of the page's binding context.
 */
using jalvoVan.Core.Behaviours;
using jalvoVan.Core.Converters;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views.AppointmentTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InCompleteAppointments : ContentPage
    {
        private InCompleteAppointments InCompletePage;
        private ListView inCompleteListView;
        private ContentView activityIndicatorView;

        public InCompleteAppointments()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            InCompletePage = this;

            Resources = new ResourceDictionary
            {
                { "dateConverter", new DateConverter() },
                { "inverseBool", new BooleanInverseConverter() }
            };
            Title = "Incomplete";
            BackgroundImage = PlatformValue("BackgroundGloss.png", "BackgroundGloss.png", "");

            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = PlatformValue(new Thickness(0, 44, 0, -50), new Thickness(0, 4, 0, 4), new Thickness(-10, 4, 10, 50))
            };

            var absoluteLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var backgroundImage = new Image
            {
                Source = "BackgroundGloss.png",
                Aspect = Aspect.AspectFill,
                IsVisible = PlatformValue(true, false, false)
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            absoluteLayout.Children.Add(backgroundImage);

            var noAppointmentsFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(16, 12, 16, 16),
                CornerRadius = 4,
                HasShadow = false
            };
            AbsoluteLayout.SetLayoutBounds(noAppointmentsFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(noAppointmentsFrame, AbsoluteLayoutFlags.All);
            noAppointmentsFrame.SetBinding(IsVisibleProperty, new Binding("NoInCompleteAppointments", BindingMode.TwoWay));

            var noAppointmentsLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var noAppointmentsLabel = new Label
            {
                Text = AppResources.NoInCompleteAppointments,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = PlatformValue(14d, 14d, 16d)
            };
            noAppointmentsLabel.SetValue(Label.FontFamilyProperty, Application.Current.Resources["IntelRegularFont"]);
            noAppointmentsLabel.SetValue(Label.TextColorProperty, Application.Current.Resources["DarkGreyColor"]);
            noAppointmentsLayout.Children.Add(noAppointmentsLabel);
            noAppointmentsFrame.Content = noAppointmentsLayout;
            absoluteLayout.Children.Add(noAppointmentsFrame);

            var listLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Margin = PlatformValue(default(Thickness), default(Thickness), new Thickness(5, 0, 5, 0))
            };
            AbsoluteLayout.SetLayoutBounds(listLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listLayout, AbsoluteLayoutFlags.All);

            inCompleteListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 16)
            };
            inCompleteListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshingInCompleteList");
            inCompleteListView.SetBinding(ListView.ItemsSourceProperty, "InCompleteAppointmentsList");
            inCompleteListView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommandInCompleteAppointmentsList");
            inCompleteListView.SetValue(Skeleton.IsParentProperty, true);
            inCompleteListView.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            inCompleteListView.SetValue(Skeleton.AnimationProperty,
                ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null));

            var paginationBehavior = new PaginationBehavior();
            paginationBehavior.SetBinding(PaginationBehavior.LoadMoreCommandProperty,
                new Binding("BindingContext.InCompleteItemAppearingCommand", source: InCompletePage));
            inCompleteListView.Behaviors.Add(paginationBehavior);

            inCompleteListView.Footer = new StackLayout { Orientation = StackOrientation.Horizontal };

            var itemTemplate = new DataTemplate();
            ((IDataTemplate)itemTemplate).LoadTemplate = new AppointmentItemTemplate
            {
                parentValues = new object[] { itemTemplate, inCompleteListView, listLayout, absoluteLayout, rootLayout, this },
                root = this
            }.LoadDataTemplate;
            inCompleteListView.ItemTemplate = itemTemplate;

            var footerTemplate = new DataTemplate();
            ((IDataTemplate)footerTemplate).LoadTemplate = new AppointmentFooterTemplate
            {
                parentValues = new object[] { footerTemplate, inCompleteListView, listLayout, absoluteLayout, rootLayout, this },
                root = this
            }.LoadDataTemplate;
            inCompleteListView.FooterTemplate = footerTemplate;

            listLayout.Children.Add(inCompleteListView);
            absoluteLayout.Children.Add(listLayout);

            activityIndicatorView = new ContentView
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.FromHex("#C0808080"),
                Margin = new Thickness(0, -10, 0, 0)
            };
            AbsoluteLayout.SetLayoutBounds(activityIndicatorView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(activityIndicatorView, AbsoluteLayoutFlags.All);
            activityIndicatorView.SetBinding(IsVisibleProperty, "IsBusy");

            var indicatorFrame = new Frame
            {
                CornerRadius = 5,
                HeightRequest = 40,
                MinimumHeightRequest = 40,
                WidthRequest = 40,
                MinimumWidthRequest = 40,
                HasShadow = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            indicatorFrame.SetBinding(IsVisibleProperty, "IsBusy");
            indicatorFrame.SetValue(BackgroundColorProperty, Application.Current.Resources["WhiteColor"]);

            var activityIndicator = new ActivityIndicator
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = PlatformValue(100d, 100d, 400d)
            };
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            activityIndicator.SetValue(ActivityIndicator.ColorProperty,
                PlatformValue<object>(Application.Current.Resources["IndicatorBlue"], Color.Default, Application.Current.Resources["IndicatorBlue"]));

            indicatorFrame.Content = activityIndicator;
            activityIndicatorView.Content = indicatorFrame;
            absoluteLayout.Children.Add(activityIndicatorView);

            rootLayout.Children.Add(absoluteLayout);
            Content = rootLayout;

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("InCompletePage", InCompletePage);
            nameScope.RegisterName("inCompleteListView", inCompleteListView);
            nameScope.RegisterName("activityIndicatorView", activityIndicatorView);
            if (StyleId == null)
                StyleId = "InCompletePage";
            if (inCompleteListView.StyleId == null)
                inCompleteListView.StyleId = "inCompleteListView";
            if (activityIndicatorView.StyleId == null)
                activityIndicatorView.StyleId = "activityIndicatorView";
        }

        /// <summary>
        /// Returns the argument for the current platform; any other platform gets default(T), such
        /// as null for strings or a zero Thickness.
        /// </summary>
        private static T PlatformValue<T>(T iOS, T android, T uwp)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                case Device.UWP:
                    return uwp;
                default:
                    return default(T);
            }
        }
    }
}
