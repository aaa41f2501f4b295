/*
 * One menu entry inside a group: a display name, an image name, a navigation page name and an
 * enabled flag.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class MenuKeyValue : BindableBase
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The wire key is imageName, but the property is exposed as ImagePath.
        /// </summary>
        [JsonProperty(PropertyName = "imageName")]
        public string ImagePath { get; set; }

        [JsonProperty(PropertyName = "navigationPage")]
        public string NavigationPage { get; set; }

        [JsonProperty(PropertyName = "isEnabled")]
        public bool IsEnabled { get; set; }
    }
}
