/*
 * An Editor subclass that adds no members, so it behaves exactly like Editor.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.Controls
{
    public class ScrollEditor : Editor
    {
    }
}
