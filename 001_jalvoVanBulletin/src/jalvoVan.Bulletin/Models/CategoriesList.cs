/*
 * Plain pair of a name and a selected flag, with no JSON mapping or change notification.
 */
using System.Diagnostics.CodeAnalysis;
namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class CategoriesList
    {
        public string Name { get; set; }
        public bool IsSelectedImage { get; set; }

        public CategoriesList()
        {
        }
    }
}
