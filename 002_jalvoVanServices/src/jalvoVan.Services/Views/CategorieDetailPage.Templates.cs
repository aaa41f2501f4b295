/*
 * Builds part of the category detail page in code: the page's name registrations and the content
 * of one carousel tab. A tab holds the About us partial, a horizontal special offers strip with a
 * View all button, an offerings list and a no-offerings label. Every binding uses the page as its
 * source with paths starting at BindingContext. That way the controls follow the page's view model
 * even inside templates that have their own binding context. Each section's visibility follows its
 * own view-model flag.
 */
using jalvoVan.Core.Controls;
using jalvoVan.Core.Resources;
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
            // Reuses the page's scope or creates one; SetNameScope attaches it so lookups by name
            // resolve against this page.
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            // Registering the same name twice in one scope throws, so a second call on the same
            // page fails.
            nameScope.RegisterName("specialOfferDetailPage", this);
            nameScope.RegisterName("CustomTabsView", CustomTabsView);
        }

        /// <summary>
        /// One tab's page of the carousel: the "About us" partial or the tab's offerings.
        /// </summary>
        private object LoadCategorieItem()
        {
            var aboutUs = new AboutUsPartial();
            // Binding through the page keeps the path valid whatever context the carousel gives
            // the tab's view.
            aboutUs.SetBinding(IsVisibleProperty, new Binding("BindingContext.IsAboutUsPartialVisible", source: this));

            var viewAll = new Button { Text = AppResources.ViewAllText, HorizontalOptions = LayoutOptions.EndAndExpand };
            viewAll.SetBinding(Button.CommandProperty, new Binding("BindingContext.ViewAllSpecialOffers", source: this));
            viewAll.SetBinding(IsVisibleProperty, new Binding("BindingContext.ViewAllButtonVisible", source: this));
            // Items sit side by side, 8 units apart, inside a horizontal ScrollView, so the strip
            // scrolls instead of wrapping.
            var specialOffers = new RepeaterView { Orientation = StackOrientation.Horizontal, ShowSeparator = false, Spacing = 8, ItemTemplate = CreateChildOfferTemplate() };
            specialOffers.SetBinding(RepeaterView.ItemsSourceProperty, new Binding("BindingContext.SpecialOfferss", source: this));
            // Tapping a special offer and tapping an offering row run the same
            // OfferingSelectedCommand.
            specialOffers.SetBinding(RepeaterView.SelectedItemCommandProperty, new Binding("BindingContext.OfferingSelectedCommand", source: this));
            var specialOffersStrip = new StackLayout
            {
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { Text = AppResources.SpecialOffersLabel }, viewAll } },
                    new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = specialOffers }
                }
            };
            specialOffersStrip.SetBinding(IsVisibleProperty, new Binding("BindingContext.SpecialOfferVisible", source: this));

            // RecycleElement reuses row views while scrolling, so rows from LoadDataTemplate must
            // take all their state from bindings.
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
            // Turns ItemTapped into the command and passes the event args' Item, the tapped
            // offering, as the parameter.
            var offeringTapped = new EventToCommandBehavior { EventArgsParameterPath = "Item", EventName = "ItemTapped" };
            offeringTapped.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("BindingContext.OfferingSelectedCommand", source: this));
            offerings.Behaviors.Add(offeringTapped);

            // The text is a literal, unlike the AppResources texts used for the other labels here.
            var noOffers = new Label { Text = "No offerings available.", HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.CenterAndExpand };
            noOffers.SetBinding(IsVisibleProperty, new Binding("BindingContext.NoOffersLabel", source: this));

            // The sections stack top to bottom in this order, and each one hides on its own.
            return new StackLayout { Children = { aboutUs, specialOffersStrip, offerings, noOffers } };
        }
    }
}
