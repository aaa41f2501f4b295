/*
 * Builds list rows that each show one bound item as centered text, for use inside the home page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;
using jalvoVan.FoodAndEntertainment.Models;
using Xamarin.Essentials;
using jalvoVan.Core.Models;
using jalvoVan.FoodAndEntertainment.ViewModels;

namespace jalvoVan.FoodAndEntertainment.Views
{
    public partial class FoodAndEntertainmentHomePage : ContentPage
    {
        public class DefaultNearbyMerchantTemplate : Xamarin.Forms.DataTemplate
        {
            /// <summary>
            /// The factory lambda runs once per created cell, so each row gets its own label and
            /// cell.
            /// </summary>
            public DefaultNearbyMerchantTemplate() : base(() =>
            {
                // The style is looked up by key in the application resources every time a row is
                // built.
                Xamarin.Forms.Label label =
                new Xamarin.Forms.Label()
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)Application.Current.Resources["Font14_label_DarkBlack_regulr"],
                    MinimumHeightRequest = 50,
                    WidthRequest = 50
                };
                // Binding to "." uses the whole item as the text.
                label.SetBinding(Label.TextProperty, ".");

                // The label is wrapped in a ViewCell because the template returns a cell rather
                // than a bare view.
                Xamarin.Forms.ViewCell viewCell = new ViewCell()
                {
                    View = label
                };
                return viewCell;
            })
            {
            }
        }
    }
}
