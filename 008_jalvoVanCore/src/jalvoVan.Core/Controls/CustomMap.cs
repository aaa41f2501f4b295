/*
 * Map subclass that adds no members, giving it a distinct type.
 */
using Xamarin.Forms.Maps;

namespace jalvoVan.Core.Controls
{
    public class CustomMap : Map
    {
    }
}
