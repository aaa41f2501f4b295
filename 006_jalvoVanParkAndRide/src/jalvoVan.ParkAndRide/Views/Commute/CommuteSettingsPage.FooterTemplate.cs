/*
 * Builds an empty StackLayout footer whose height comes from the ListViewFooterHeight resource,
 * checked on the page before the application.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Commute {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views/Commute/CommuteSettingsPage.xaml")]
    public partial class CommuteSettingsPage : global::Xamarin.Forms.ContentPage {
        object LoadDataTemplate() {
            var footer = new StackLayout();
            object footerHeight;
            // The application is checked only when the page lacks the key; if neither has it, the
            // default height stays.
            if ((Resources != null && Resources.TryGetValue("ListViewFooterHeight", out footerHeight))
                || (Application.Current != null && Application.Current.Resources.TryGetValue("ListViewFooterHeight", out footerHeight)))
            {
                // Unboxing needs a stored double; a boxed int such as 60 throws here.
                footer.HeightRequest = (double) footerHeight;
            }
            return footer;
        }
    }
}
