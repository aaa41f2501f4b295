/*
 * Plain holder for a local notification's title, body, ids and the time it fires.
 */
using System;
namespace jalvoVan.Core.Models
{
    public class LocalNotification
    {
        public LocalNotification(){ }

        public string Title { get; set; }

        public string Body { get; set; }

        public int Id { get; set; }

        public int IconId { get; set; }

        public DateTime NotifyTime { get; set; }
    }
}
