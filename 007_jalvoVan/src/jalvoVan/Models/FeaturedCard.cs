/*
 * Describes one dashboard card template the user can turn on or off. It is read from the card
 * settings reply and sent back when those settings are saved.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class FeaturedCard : BindableBase
    {

        [JsonProperty(PropertyName = "templateName")]
        public string CardName { get; set; }
        [JsonProperty(PropertyName = "templateId")]
        public int CardID { get; set; }
        [JsonProperty(PropertyName = "templateMapId")]
        public int TemplateMapId { get; set; }
        /// <summary>
        /// The enabled state arrives as an int; CardStatus below is a separate bool with no JSON
        /// key attribute that raises a change notification for bound toggles.
        /// </summary>
        [JsonProperty(PropertyName = "isEnable")]
        public int IsEnabled { get; set; }
        private bool _cardStatus;
        public bool CardStatus
        {
            get => _cardStatus;
            set
            {
                _cardStatus = value;
                RaisePropertyChanged(nameof(CardStatus));
            }
        }
        [JsonProperty(PropertyName = "templateDescription")]
        public string CardDescription { get; set; }
    }
}
