/*
 * A plain chat message record; its Status and WWID decide which chat cell ChatTemplateSelector
 * picks for it.
 */
namespace jalvoVan.Core.Models
{
    public class MessageModel
    {
        public string Text { get; set; }
        public string User { get; set; }
        public string WWID { get; set; }
        public string Time { get; set; }
        public StatusResult Status { get; set; }
    }
}
