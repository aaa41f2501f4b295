/*
 * Chooses a card template for an AllPostData item. Events get the EventCard templates and every
 * other category gets the APostsCards templates, each split by whether Image is non-empty. The
 * category test is an exact, case-sensitive match on "Event".
 */
using jalvoVan.Bulletin.Models;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Helper
{
    public class CardsDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CardsWithImagesTemplate { get; set; }
        public DataTemplate EventCardWithImagesTemplate { get; set; }
        public DataTemplate CardsWithOutImagesTemplate { get; set; }
        public DataTemplate EventCardWithOutImagesTemplate { get; set; }
        public DataTemplate APostsCardsWithOutImagesTemplate { get; set; }
        public DataTemplate APostsCardsWithImagesTemplate { get; set; }
        public DataTemplate IAPostsCardsWithImagesTemplate { get; set; }
        public DataTemplate IAPostsCardsWithOutImagesTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items that are not AllPostData throw at this cast, and a null Image counts as having
            // an image. For example, Category "event" in lower case with Image "" falls through to
            // APostsCardsWithOutImagesTemplate.
            var ActivePostsDataObject = (AllPostData)item;

            if (ActivePostsDataObject.Category == "Event")
            {
                if (ActivePostsDataObject.Image != "")
                    return EventCardWithImagesTemplate;
                else
                    return EventCardWithOutImagesTemplate;
            }
            else
            {
                if (ActivePostsDataObject.Image != "")
                    return APostsCardsWithImagesTemplate;
                else
                    return APostsCardsWithOutImagesTemplate;
            }
        }
    }
}
