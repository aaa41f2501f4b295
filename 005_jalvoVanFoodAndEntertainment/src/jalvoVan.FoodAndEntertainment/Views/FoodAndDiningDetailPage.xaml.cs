/*
 * Food and dining detail page; its constructor only calls InitializeComponent.
 */
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.Views
{
    public partial class FoodAndDiningDetailPage : ContentPage
    {
        public FoodAndDiningDetailPage()
        {
            InitializeComponent();
        }
    }
}
