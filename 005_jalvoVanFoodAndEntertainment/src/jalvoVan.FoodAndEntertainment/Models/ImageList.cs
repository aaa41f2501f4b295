/*
 * One image URL, read from the JSON imageUrl key.
 */
using Newtonsoft.Json;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class ImageList
    {
        [JsonProperty(PropertyName = "imageUrl")]
        public string ImageURL { get; set; }
    }
}
