/*
 * Adds fields to partial cell classes. It gives their nested helper types parentValues arrays, and
 * gives AcceptedRidesViewCell a cell field and a settable factory delegate.
 */
namespace jalvoVan.ParkAndRide.Views.Cells
{
    public partial class CurrentRideViewCell
    {
        private sealed partial class cs
        {
            /// <summary>
            /// The array starts empty rather than null, so reading it before assignment yields zero
            /// elements.
            /// </summary>
            internal object[] parentValues = new object[0];
        }

        private sealed partial class ct
        {
            internal object[] parentValues = new object[0];
        }
    }

    public partial class OpenRidesViewCell
    {
        private sealed partial class cu
        {
            internal object[] parentValues = new object[0];
        }
    }

    public partial class AcceptedRidesViewCell
    {
        private AcceptedRidesViewCell acceptedRideView;

        /// <summary>Builds one cancel/reject reason button of the cell's reason list.</summary>
        public System.Func<object> LoadDataTemplate { get; set; }
    }
}
