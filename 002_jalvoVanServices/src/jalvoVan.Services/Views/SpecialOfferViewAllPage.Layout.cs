/*
 * Builds the special offers page in code: an icon-and-label header above a list that shows
 * skeleton placeholders while busy and runs a command on item taps.
 */
using jalvoVan.Core.Converters;
using jalvoVan.Core.Resources;
using jalvoVan.Services.Converters;
using Prism.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class SpecialOfferViewAllPage : ContentPage
    {
        private ContentPage specialViewallOfferDetailPage;

        /// <summary>
        /// The tap command binds through this page's BindingContext, so replacing the view model
        /// rewires the command without rebuilding the list.
        /// </summary>
        private void InitializeComponent()
        {
            if (StyleId == null)
            {
                StyleId = "specialViewallOfferDetailPage";
            }
            specialViewallOfferDetailPage = this;

            var dataTemplateResources = new ResourceDictionary();
            Resources = dataTemplateResources;
            dataTemplateResources.Add("dateConverter", new DateConverter());
            dataTemplateResources.Add("imageToBoolConverter", new ImageToBoolConverter());
            Title = "Workplace services";

            var contentView = new ContentView
            {
                Padding = new Thickness(0d, 0d),
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            AbsoluteLayout.SetLayoutBounds(contentView, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(contentView, AbsoluteLayoutFlags.All);

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 45d,
                Spacing = 5d
            };

            var image = new Image
            {
                WidthRequest = 21d,
                HeightRequest = 33d,
                Source = "special_offertag_icon.png",
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            headerLayout.Children.Add(image);

            var specialOffersLabel = new Label
            {
                Text = AppResources.SpecialOffersLabel
            };
            specialOffersLabel.Style = (Style)Application.Current.Resources["Font16_White_Reglr"];
            specialOffersLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            headerLayout.Children.Add(specialOffersLabel);

            var mainLayout = new StackLayout();
            mainLayout.Children.Add(headerLayout);

            var specialoffersListView = new ListView(ListViewCachingStrategy.RecycleElement);
            specialoffersListView.SetBinding(ListView.ItemsSourceProperty, "SpecialOfferss");
            specialoffersListView.SeparatorVisibility = SeparatorVisibility.None;
            specialoffersListView.VerticalOptions = LayoutOptions.FillAndExpand;
            specialoffersListView.BackgroundColor = Color.Transparent;
            specialoffersListView.HasUnevenRows = true;
            specialoffersListView.SetValue(Skeleton.IsParentProperty, true);
            specialoffersListView.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            var animation = ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
            specialoffersListView.SetValue(Skeleton.AnimationProperty, animation);

            var offerTappedBehavior = new EventToCommandBehavior();
            offerTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.OfferingSelectedCommand", source: specialViewallOfferDetailPage));
            offerTappedBehavior.EventArgsParameterPath = "Item";
            offerTappedBehavior.EventName = "ItemTapped";
            specialoffersListView.Behaviors.Add(offerTappedBehavior);

            specialoffersListView.ItemTemplate = new DataTemplate(LoadDataTemplate);

            var specialListFooter = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            specialListFooter.HeightRequest = (double)Application.Current.Resources["ListViewFooterHeight80"];
            specialoffersListView.Footer = specialListFooter;

            mainLayout.Children.Add(specialoffersListView);
            contentView.Content = mainLayout;

            var absoluteLayout = new AbsoluteLayout();
            absoluteLayout.Children.Add(contentView);
            Content = absoluteLayout;
        }
    }
}
