/*
 * Chooses one of four list templates for an AllPostData item using two tests: whether Category
 * exactly equals "Event", and whether Image differs from the empty string.
 */
using jalvoVan.Bulletin.Models;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Helper
{
    public class ActivePostsDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ActivePostsWithImagesTemplate { get; set; }
        public DataTemplate ActivePostsWithOutImagesTemplate { get; set; }
        public DataTemplate ActivePostsEventWithImagesTemplate { get; set; }
        public DataTemplate ActivePostsEventWithOutImagesTemplate { get; set; }
        public DataTemplate emptyTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // This is a direct cast, so any item that is not AllPostData throws. A null Image is
            // not equal to "", so it takes the with-images branch; for example, Category "News"
            // with Image null returns ActivePostsWithImagesTemplate.
            var ActivePostsDataObject = (AllPostData)item;

            if (ActivePostsDataObject.Category == "Event")
            {
                if (ActivePostsDataObject.Image != "")
                    return ActivePostsEventWithImagesTemplate;
                else
                    return ActivePostsEventWithOutImagesTemplate;
            }
            else
            {
                if (ActivePostsDataObject.Image != "")
                    return ActivePostsWithImagesTemplate;
                else
                    return ActivePostsWithOutImagesTemplate;
            }
        }
    }
}
