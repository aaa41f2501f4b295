/*
 * Template holders for the appointment tab lists. Each holder keeps its owning page in root, and
 * the holders that build views hand the work to that page.
 */
namespace jalvoVan.Services.Views.AppointmentTabs
{
    public partial class InCompleteAppointments
    {
        /// <summary>
        /// An incomplete appointment.
        /// </summary>
        private sealed class AppointmentItemTemplate
        {
            internal object[] parentValues;
            internal InCompleteAppointments root;

            /// <summary>
            /// Each incomplete appointment item is whatever the page's LoadDataTemplate returns.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }

        /// <summary>
        /// The loading indicator under the list while the next page loads.
        /// </summary>
        private sealed class AppointmentFooterTemplate
        {
            internal object[] parentValues;
            internal InCompleteAppointments root;

            /// <summary>
            /// Asks the page for its infinite-load template and builds one instance of its content
            /// with CreateContent.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateInfiniteLoadTemplate().CreateContent();
        }
    }

    public partial class PreviousAppointments
    {
        private sealed partial class AppointmentCellTemplate
        {
            internal object[] parentValues;
            internal PreviousAppointments root;
        }
    }

    public partial class RejectedAppointments
    {
        private sealed partial class AppointmentCellTemplate
        {
            internal object[] parentValues;
            internal RejectedAppointments root;
        }
    }
}
