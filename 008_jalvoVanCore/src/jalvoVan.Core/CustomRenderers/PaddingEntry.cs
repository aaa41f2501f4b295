/*
 * An Entry subclass that adds no members, so it behaves as Entry.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.CustomRenderers
{
    public class PaddingEntry : Entry
    {
    }
}
