/*
 * Each time the page shows, it turns on the shared floating button, empties the view model's post
 * list, resets its offset to zero and starts reloading posts; it also hands the back button to the
 * view model and keeps the tab strip in step with the carousel.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using jalvoVan.Bulletin.ViewModels;
using jalvoVan.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllPostsPage : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CoreAppData.GetInstance.ChangeUniversalFabVisibility(true);
            // The list may be null before any load, so it is cleared only when present.
            if ((BindingContext as BulletinHomeTabbedPageViewModel).PostList != null)
            {
                (BindingContext as BulletinHomeTabbedPageViewModel).PostList.Clear();
            }
            (BindingContext as BulletinHomeTabbedPageViewModel).AllPostListOffset = 0;
            Task execute = (BindingContext as BulletinHomeTabbedPageViewModel).GetAllPostList();
            Task.WhenAll(new[] { execute });
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BulletinHomeTabbedPageViewModel).GoBackMethod();
            // Returning true stops the default back navigation, leaving it to the view model.
            return true;
        }

        private void CarouselView_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            // Centers the matching tab so the tab strip follows carousel swipes.
            CustomTabsView.ScrollTo(e.CurrentItem, position: ScrollToPosition.Center);
        }
    }
}
