using jalvoVan.Services.Views.Partials;
using Prism.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace jalvoVan.Services.Views
{
    public partial class CategorieDetailPage
    {
        private ContentPage specialOfferDetailPage;

        /// <summary>
        /// The page's names, as its XAML root (x:Name="specialOfferDetailPage") and tab strip declare them.
        /// </summary>
        private void RegisterNames()
        {
            specialOfferDetailPage = this;
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("specialOfferDetailPage", this);
            nameScope.RegisterName("CustomTabsView", CustomTabsView);
        }

        /// <summary>
        /// One tab's page of the carousel: the "About us" partial or the tab's offerings.
        /// </summary>
        private object LoadCategorieItem()
        {
            var aboutUs = new AboutUsPartial();
            aboutUs.SetBinding(IsVisibleProperty, new Binding("BindingContext.IsAboutUsPartialVisible", source: this));

            var offerings = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = LoadDataTemplate()
            };
            offerings.SetBinding(ListView.ItemsSourceProperty, new Binding("BindingContext.Offerings", source: this));
            offerings.SetBinding(IsVisibleProperty, new Binding("BindingContext.OfferingListView", source: this));
            var offeringTapped = new EventToCommandBehavior { EventArgsParameterPath = "Item", EventName = "ItemTapped" };
            offeringTapped.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.OfferingSelectedCommand", source: this));
            offerings.Behaviors.Add(offeringTapped);

            var noOffers = new Label { Text = "No offerings available.", HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.CenterAndExpand };
            noOffers.SetBinding(IsVisibleProperty, new Binding("BindingContext.NoOffersLabel", source: this));

            return new StackLayout { Children = { aboutUs, offerings, noOffers } };
        }
    }
}
