/*
 * Json.NET wrapper that reads the category list from the response's "data" array into
 * CategoriesList.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;
namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class BulletinCategoriesList : BindableBase
    {
        [JsonProperty(PropertyName = "data")]
        public List<BulletinCategories> CategoriesList { get; set; }
    }
}
