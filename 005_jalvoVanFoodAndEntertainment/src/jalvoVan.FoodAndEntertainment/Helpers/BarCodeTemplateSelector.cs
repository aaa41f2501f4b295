/*
 * Picks the list cell for a voucher: items whose Type is exactly "upcoming" get the NoBarCode
 * cell, and all others, including a null Type, get HasBarCode. Both templates are built once in
 * the constructor and reused for every item.
 */
using jalvoVan.FoodAndEntertainment.Models.VoucherModels;
using jalvoVan.FoodAndEntertainment.Views.Cells;
using System;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.Helpers
{
    public class BarCodeTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate HasBarCodeTemplate;
        private readonly DataTemplate NoBarCodeTemplate;

        public BarCodeTemplateSelector()
        {
            this.HasBarCodeTemplate = new DataTemplate(typeof(HasBarCode));
            this.NoBarCodeTemplate = new DataTemplate(typeof(NoBarCode));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if ((item as VouchersModel).Type == "upcoming")
            {
                // Each call stamps the container's BindingContext onto the shared template, so
                // cells can read the list owner's context through ParentBindingContextProperty.
                this.NoBarCodeTemplate.SetValue(jalvoVan.Core.Helpers.BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
                return this.NoBarCodeTemplate;
            }
            this.HasBarCodeTemplate.SetValue(jalvoVan.Core.Helpers.BaseTemplateCell.ParentBindingContextProperty, container.BindingContext);
            return this.HasBarCodeTemplate;
        }
    }
}
