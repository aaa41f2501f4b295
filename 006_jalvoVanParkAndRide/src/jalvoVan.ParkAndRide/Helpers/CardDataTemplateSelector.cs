using System;
using jalvoVan.Core.CustomException;
using jalvoVan.ParkAndRide.Models.Commute;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Helpers
{
    /// <seealso cref="Xamarin.Forms.DataTemplateSelector" />
    public class CardDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the bike template.
        /// </summary>
        /// <value>
        /// The bike template.
        /// </value>
        public DataTemplate BikeTemplate { get; set; }
        /// <summary>
        /// Gets or sets the bus template.
        /// </summary>
        /// <value>
        /// The bus template.
        /// </value>
        public DataTemplate BusTemplate { get; set; }
        /// <summary>
        /// Gets or sets the car template.
        /// </summary>
        /// <value>
        /// The car template.
        /// </value>
        public DataTemplate CarTemplate { get; set; }
        /// <summary>
        /// Gets or sets the train template.
        /// </summary>
        /// <value>
        /// The train template.
        /// </value>
        public DataTemplate TrainTemplate { get; set; }

        /// <summary>
        /// When implemented in a derived class, returns an object used to indicate which template to use.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The <see cref="T:Xamarin.Forms.BindableObject" /> instance that will display the template.</param>
        /// <returns></returns>
        /// <inheritdoc />
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A null item, or one that is not GetUserTravelData, throws here. The catch logs it to
            // analytics and null is returned.
            try
            {
                var data = (GetUserTravelData)item;

                // Commute mode IDs map 1 to bike, 2 to car, 3 to bus and 4 to train. The checks
                // exclude each other, so their order does not matter.
                if (data.CommuteModeID == 1)
                {
                    return BikeTemplate;
                }

                if (data.CommuteModeID == 3)
                {
                    return BusTemplate;
                }

                if (data.CommuteModeID == 2)
                {
                    return CarTemplate;
                }

                if (data.CommuteModeID == 4)
                {
                    return TrainTemplate;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

            // Reached for any other mode ID or after an exception, so such items get no template.
            return null;
        }
    }
}
