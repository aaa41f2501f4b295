/*
 * Adds an empty parentValues array and a back-reference to the page on CommuteSettingsPage's
 * nested CommuteItemTemplate.
 */
namespace jalvoVan.ParkAndRide.Views.Commute
{
    public partial class CommuteSettingsPage
    {
        private sealed partial class CommuteItemTemplate
        {
            internal object[] parentValues = new object[0];
            internal CommuteSettingsPage root;
        }
    }
}
