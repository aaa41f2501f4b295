/*
 * Food and dining feedback page; its constructor only calls InitializeComponent.
 */
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.Views
{
    public partial class FoodAndDiningFeedbackPage : ContentPage
    {
        public FoodAndDiningFeedbackPage()
        {
            InitializeComponent();
        }
    }
}
