namespace jalvoVan.ParkAndRide.Views.Cells
{
    using jalvoVan.ParkAndRide.Helpers;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedPickupViewCell : BaseTemplate
    {
    }
}
