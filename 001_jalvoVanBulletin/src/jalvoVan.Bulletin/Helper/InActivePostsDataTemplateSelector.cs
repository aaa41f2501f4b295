/*
 * Picks an inactive-post template for an AllPostData item from an exact "Event" category match and
 * whether Image is non-empty, which gives four possible outcomes.
 */
using jalvoVan.Bulletin.Models;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Helper
{
    public class InActivePostsDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate InActivePostsWithImagesTemplate { get; set; }
        public DataTemplate InActivePostsWithOutImagesTemplate { get; set; }
        public DataTemplate InActivePostsEventWithOutImagesTemplate { get; set; }
        public DataTemplate InActivePostsEventWithImagesTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items of any other type throw at this cast. Image null counts as non-empty, so an
            // event with Image null gets InActivePostsEventWithImagesTemplate.
            var InActivePostsDataObject = (AllPostData)item;

            if (InActivePostsDataObject.Category == "Event")
            {
                if (InActivePostsDataObject.Image != "")
                    return InActivePostsEventWithImagesTemplate;
                else
                    return InActivePostsEventWithOutImagesTemplate;
            }
            else
            {
                if (InActivePostsDataObject.Image != "")
                    return InActivePostsWithImagesTemplate;
                else
                    return InActivePostsWithOutImagesTemplate;
            }

        }
    }
}
