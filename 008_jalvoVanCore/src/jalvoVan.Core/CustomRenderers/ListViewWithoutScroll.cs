/*
 * A ListView subclass that adds no members, so it behaves as ListView.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.CustomRenderers
{
    public class ListViewWithoutScroll : ListView
    {
    }
}
