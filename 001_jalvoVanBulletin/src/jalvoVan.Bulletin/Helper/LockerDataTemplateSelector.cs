/*
 * Picks a locker cell template: items whose TypeOfLocker matches LockerType.Mylocker get
 * MyLockerViewCell. Everything else, including null or non-LockerMeta items, gets
 * SharedLockerViewCell. Both templates are built once and reused for every item.
 */
using Xamarin.Forms;
using jalvoVan.Bulletin.Lockers.Models;
using jalvoVan.Bulletin.Lockers.Views.Cells;
using jalvoVan.Core.Helpers;

namespace jalvoVan.Bulletin.Helper
{
    public class LockerDataTemplateSelector : DataTemplateSelector
    {
        public LockerDataTemplateSelector()
        {
            // Retain instances!
            MyLockerTemplate = new DataTemplate(typeof(MyLockerViewCell));
            SharedLockerTemplate = new DataTemplate(typeof(SharedLockerViewCell));
        }

        private readonly DataTemplate MyLockerTemplate;
        private readonly DataTemplate SharedLockerTemplate;

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var lockerObject = item as LockerMeta;
            // The two enum values are compared by their underlying integer values.
            if (lockerObject != null && (int)lockerObject.TypeOfLocker == (int)LockerType.Mylocker)
            {
                // Copies the container's BindingContext onto the reused template before returning
                // it. Every selection overwrites this value, so it holds the context of the most
                // recent container.
                MyLockerTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return MyLockerTemplate;
            }
            else
            {
                SharedLockerTemplate.SetValue(BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return SharedLockerTemplate;
            }
        }
    }
}
