/*
 * Holds one static flag that any code can set and that starts out true.
 */
using Xamarin.Forms;

namespace jalvoVan.Core
{
    public class CoreAppData
    {
        public static bool CanRun { get; set; } = true;
    }
}
