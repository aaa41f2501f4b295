using jalvoVan.Core.CustomException;
using jalvoVan.ParkAndRide.Models.DeskControl;
using jalvoVan.ParkAndRide.Views.DeskControl;
using System;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Helpers
{
    /// <seealso cref="Xamarin.Forms.DataTemplateSelector" />
    public class DeskTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The ac desk cell
        /// </summary>
        private readonly DataTemplate acDeskCell;
        /// <summary>
        /// The light desk cell
        /// </summary>
        private readonly DataTemplate lightDeskCell;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeskTemplateSelector"/> class.
        /// </summary>
        public DeskTemplateSelector()
        {
            // Each template is created once and shared by every item, so a value set on it below
            // carries over to later cells.
            acDeskCell = new DataTemplate(typeof(AcDeskCell));
            lightDeskCell = new DataTemplate(typeof(LightDeskCell));
        }

        /// <summary>
        /// When implemented in a derived class, returns an object used to indicate which template to use.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The <see cref="T:Xamarin.Forms.BindableObject" /> instance that will display the template.</param>
        /// <returns></returns>
        /// <inheritdoc />
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                // An item that is null or not an EwcModel makes this throw. The catch logs it and
                // returns null.
                if ((item as EwcModel).IsLight)
                {
                    // Hands the container's BindingContext to cells created from this template
                    // through ParentBindingContext.
                    lightDeskCell.SetValue(BaseTemplate.ParentBindingContextProperty, container.BindingContext);
                    return lightDeskCell;
                }

                acDeskCell.SetValue(BaseTemplate.ParentBindingContextProperty, container.BindingContext);
                return acDeskCell;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                return null;
            }
        }
    }
}
