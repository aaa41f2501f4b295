/*
 * Holds the per-cell template state for EventsServicePage: parent values and the owning page.
 */
namespace jalvoVan.Services.Views
{
    public partial class EventsServicePage
    {
        private sealed partial class EventCellTemplate
        {
            internal object[] parentValues;
            internal EventsServicePage root;
        }
    }
}
