/*
 * Builds the my-active page's four post cell templates (with or without images, post or event)
 * through PostCards.Create.
 */
using jalvoVan.Bulletin.Helper;
using jalvoVan.Core.Resources;

namespace jalvoVan.Bulletin.Views
{
    public partial class BulletinMyActivePage
    {
        private object CreateActivePostsWithImagesCell() => CreateActivePostCell(true, false);

        private object CreateActivePostsWithOutImagesCell() => CreateActivePostCell(false, false);

        private object CreateActivePostsEventWithImagesCell() => CreateActivePostCell(true, true);

        private object CreateActivePostsEventWithOutImagesCell() => CreateActivePostCell(false, true);

        /// <summary>
        /// Each card gets three actions in this order, Edit, Archive and Delete, each pairing an
        /// AppResources label with a command name.
        /// </summary>
        private object CreateActivePostCell(bool withImage, bool isEvent) =>
            PostCards.Create(this, withImage, isEvent, (AppResources.EditText, "EditCommand"), (AppResources.ArchivePost, "ArchiveCommand"), (AppResources.DeleteText, "DeleteCommand"));
    }
}
