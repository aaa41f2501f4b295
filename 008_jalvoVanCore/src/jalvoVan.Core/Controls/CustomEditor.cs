/*
 * Editor subclass that adds no members, giving it a distinct type.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.Controls
{
    public class CustomEditor : Editor
    {
    }
}
