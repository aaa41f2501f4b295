using jalvoVan.Services.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsServicePage : ContentPage
    {
        public EventsServicePage()
        {
            InitializeComponent();
            BindingContext = new EventsServiceViewModel();

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private static DataTemplate CreateSpacerTemplate()
        {
            return new DataTemplate(() => new StackLayout
            {
                MinimumHeightRequest = 80,
                HeightRequest = 80,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            });
        }
    }
}
