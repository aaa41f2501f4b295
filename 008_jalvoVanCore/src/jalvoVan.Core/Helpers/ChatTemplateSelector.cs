/*
 * Chooses a chat cell for each message. Status messages get the status cell; other messages get
 * the outgoing or incoming cell, depending on whether the sender is the current user.
 */
using jalvoVan.Core.Models;
using jalvoVan.Core.Views.Cells;
using Xamarin.Forms;

namespace jalvoVan.Core.Helpers
{
    public class ChatTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate incomingDataTemplate;
        private readonly DataTemplate outgoingDataTemplate;
        private readonly DataTemplate statusDataTemplate;

        /// <summary>
        /// The three templates are built once and reused, so every call returns the same instances.
        /// </summary>
        public ChatTemplateSelector()
        {
            this.incomingDataTemplate = new DataTemplate(typeof(IncomingViewCell));
            this.outgoingDataTemplate = new DataTemplate(typeof(OutgoingViewCell));
            this.statusDataTemplate = new DataTemplate(typeof(StatusViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var messageVm = item as MessageModel;

            // StatusResult.NULL marks an ordinary chat line, and any other status falls through to
            // the status template. Example: Status NULL with WWID equal to CoreAppData.UserID
            // gives the outgoing cell.
            if (messageVm.Status == StatusResult.NULL)
            {
                if (messageVm.WWID == CoreAppData.UserID)
                    return outgoingDataTemplate;
                else
                    return incomingDataTemplate;
            }
            return statusDataTemplate;
        }
    }
}
