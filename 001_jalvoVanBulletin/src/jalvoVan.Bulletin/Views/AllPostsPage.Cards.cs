/*
 * Supplies AllPostsPage's data template loaders. Each loader builds a PostCardTemplate cell and
 * then lets PostCards.AddParts add the image and event rows the loader's flags ask for. Several
 * loaders pass the same flag pair and so build identical cards. The page is registered in its own
 * name scope as "postsPage".
 */
using System.Collections.Generic;
using jalvoVan.Bulletin.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace jalvoVan.Bulletin.Views
{
    public partial class AllPostsPage
    {
        /// <summary>
        /// Gives the page a fresh name scope and registers itself in it, so lookups for "postsPage"
        /// inside that scope return this page.
        /// </summary>
        private void ConfigureBindingContext()
        {
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("postsPage", this);
        }

        private object LoadCardsWithImagesTemplate() => LoadPostCard(true, false);

        private object LoadCardsWithOutImagesTemplate() => LoadPostCard(false, false);

        private object LoadEventCardWithImagesTemplate() => LoadPostCard(true, true);

        private object LoadEventCardWithOutImagesTemplate() => LoadPostCard(false, true);

        private object LoadAPostsCardsWithImagesTemplate() => LoadPostCard(true, false);

        private object LoadAPostsCardsWithOutImagesTemplate() => LoadPostCard(false, false);

        private object LoadInPostsCardsWithImagesTemplate() => LoadPostCard(true, false);

        private object LoadInPostsCardsWithOutImagesTemplate() => LoadPostCard(false, false);

        /// <summary>
        /// The footer template gets the page as its parent value before it loads.
        /// </summary>
        private object CreatePostsFooter() => new PostListTemplates.LoadingFooterTemplate { parentValues = new object[] { this } }.LoadDataTemplate();

        /// <summary>
        /// The casts require the template's root to be a ViewCell whose View is a Frame holding a
        /// StackLayout; any other shape throws InvalidCastException. Image and event rows are added
        /// after the template has built its own children.
        /// </summary>
        private object LoadPostCard(bool withImage, bool isEvent)
        {
            var cell = (ViewCell)new PostCardTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
            PostCards.AddParts((StackLayout)((Frame)cell.View).Content, this, withImage, isEvent);
            return cell;
        }

        private sealed partial class PostCardTemplate
        {
            /// <summary>
            /// Set to this page before LoadDataTemplate runs.
            /// </summary>
            internal IEnumerable<object> parentValues;
        }

        private sealed partial class PostListTemplates
        {
            internal sealed partial class LoadingFooterTemplate
            {
                internal IEnumerable<object> parentValues;
            }
        }
    }
}
