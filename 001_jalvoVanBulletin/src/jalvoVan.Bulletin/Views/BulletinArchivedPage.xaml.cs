/*
 * Code-behind for the archived-posts page, which drives a BulletinArchivedPostsViewModel that must
 * be the page's BindingContext, since every member access casts to it. Each time the page appears,
 * its lists, menu state and paging are reset before a fresh fetch starts, and the hardware back
 * button is routed to the view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace jalvoVan.Bulletin.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BulletinArchivedPage : ContentPage
    {
        public BulletinArchivedPage()
        {
			InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Either list may be null, so each is cleared only when it exists.
            if ((BindingContext as Bulletin.ViewModels.BulletinArchivedPostsViewModel).ArchivePostsList != null)
            {
                (BindingContext as Bulletin.ViewModels.BulletinArchivedPostsViewModel).ArchivePostsList.Clear();
            }
            if ((BindingContext as Bulletin.ViewModels.BulletinArchivedPostsViewModel).ArchiveSelectedPosts != null)
            {
                (BindingContext as Bulletin.ViewModels.BulletinArchivedPostsViewModel).ArchiveSelectedPosts.Clear();
            }
            (BindingContext as Bulletin.ViewModels.BulletinArchivedPostsViewModel).EditItemVisible = (BindingContext as Bulletin.ViewModels.BulletinArchivedPostsViewModel).ArchiveMenuItemVisible = false;
            (BindingContext as Bulletin.ViewModels.BulletinArchivedPostsViewModel).ArchivePostListOffset = 0;
            (BindingContext as Bulletin.ViewModels.BulletinArchivedPostsViewModel).LoadPlaceHolderData();
            // This runs after the offset is reset to zero and placeholder data is loaded, so the
            // fetch starts from the beginning of the list.
            Task getArchivePostList = (BindingContext as Bulletin.ViewModels.BulletinArchivedPostsViewModel).GetArchivePostList();
            // The combined task is not awaited, so OnAppearing returns while the fetch is still
            // running.
            Task.WhenAll(getArchivePostList);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as Bulletin.ViewModels.BulletinArchivedPostsViewModel).GoBackMethod();
            // Returning true marks the press as handled, so the platform's default back navigation
            // does not also run.
            return true;
        }
    }
}
