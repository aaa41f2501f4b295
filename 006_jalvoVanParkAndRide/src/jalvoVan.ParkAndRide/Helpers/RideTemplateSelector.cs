/*
 * Matches each ride item to one of five cached cell templates by comparing its CellType with
 * resource strings. It stamps the list's binding context onto the chosen template and logs any
 * exception to analytics rather than letting it escape template selection.
 */
using System;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Views.Cells;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Helpers
{
    /// <summary>
    /// Picks a ride's cell from its CellType (open, current, accepted, available or completed) and hands the
    /// cell the list's binding context, whose commands the cell's buttons call.
    /// </summary>
    public class RideTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Created once per selector and reused for every item, so all rows of one kind share a
        /// single template instance.
        /// </summary>
        private readonly DataTemplate openRideCell = new DataTemplate(typeof(OpenRidesViewCell));
        private readonly DataTemplate currentRideCell = new DataTemplate(typeof(CurrentRideViewCell));
        private readonly DataTemplate acceptedRideCell = new DataTemplate(typeof(AcceptedRidesViewCell));
        private readonly DataTemplate availableRideCell = new DataTemplate(typeof(AvailableCarpoolViewCell));
        private readonly DataTemplate completedRideCell = new DataTemplate(typeof(CompletedPickupViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                // A non-ride item yields a null CellType; any value matching none of the four
                // texts falls through to the accepted-ride cell.
                var cellType = (item as PickupOrDropModel)?.CellType;
                DataTemplate template;
                if (cellType == AppResources.Open)
                {
                    template = openRideCell;
                }
                else if (cellType == AppResources.Current)
                {
                    template = currentRideCell;
                }
                else if (cellType == AppResources.Available)
                {
                    template = availableRideCell;
                }
                else if (cellType == AppResources.Completed_Text)
                {
                    template = completedRideCell;
                }
                else
                {
                    template = acceptedRideCell;
                }
                // Templates are shared, so each call overwrites this value with the current
                // container's context.
                template.SetValue(BaseTemplate.ParentBindingContextProperty, container.BindingContext);
                return template;
            }
            catch (Exception ex)
            {
                // A null container throws here too; it is logged and the item gets no template.
                AnalyticsSingleton.GetInstance.Analyze(ex);
                return null;
            }
        }
    }
}
