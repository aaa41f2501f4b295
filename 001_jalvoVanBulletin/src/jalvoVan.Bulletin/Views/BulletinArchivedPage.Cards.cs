/*
 * Builds the archived page's four post cell templates (with or without images, post or event)
 * through PostCards.Create.
 */
using jalvoVan.Bulletin.Helper;
using jalvoVan.Core.Resources;

namespace jalvoVan.Bulletin.Views
{
    public partial class BulletinArchivedPage
    {
        private object LoadWithImagesTemplate() => LoadArchivedPostCell(true, false);

        private object LoadWithOutImagesTemplate() => LoadArchivedPostCell(false, false);

        private object LoadEventWithImagesTemplate() => LoadArchivedPostCell(true, true);

        private object LoadEventWithOutImagesTemplate() => LoadArchivedPostCell(false, true);

        /// <summary>
        /// Each card gets Repost wired to EditCommand and Delete. The Repost label is a literal,
        /// not an AppResources text.
        /// </summary>
        private object LoadArchivedPostCell(bool withImage, bool isEvent) =>
            PostCards.Create(this, withImage, isEvent, ("Repost", "EditCommand"), (AppResources.DeleteText, "DeleteCommand"));
    }
}
