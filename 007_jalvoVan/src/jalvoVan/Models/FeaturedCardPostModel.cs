/*
 * Holds the user's wwid and a list of template ids; DashboardData builds its posted body on this
 * class.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace jalvoVan.Models
{
    public class FeaturedCardPostModel
    {
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

        [JsonProperty(PropertyName = "templateId")]
        public List<int> TemplateID { get; set; }
    }
}
