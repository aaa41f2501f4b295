/*
 * Declares an empty model whose only member is a constructor with an empty body.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class CardWidgetModel
    {
        public CardWidgetModel()
        {

        }
    }
}
