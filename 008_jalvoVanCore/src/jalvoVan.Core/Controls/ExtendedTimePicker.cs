using Xamarin.Forms;

namespace jalvoVan.Core.Controls
{
    public class ExtendedTimePicker : TimePicker
    {
    }
}
