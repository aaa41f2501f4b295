/*
 * Holds the booking page's named controls and the template holder for the event time table.
 */
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class BookAppointmentPage
    {
        private BookAppointmentPage bookAppointentPage;
        private ScrollEditor editor;
        private Label editorCharacters;
        private CustomListView eventTimeTable;

        /// <summary>
        /// A booked event date with its time.
        /// </summary>
        private sealed class EventTimeTableTemplate
        {
            internal object[] parentValues;
            internal BookAppointmentPage root;

            /// <summary>
            /// CreateContent builds a new view for each row from the page's time slot template.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateTimeSlotTemplate().CreateContent();
        }
    }
}
