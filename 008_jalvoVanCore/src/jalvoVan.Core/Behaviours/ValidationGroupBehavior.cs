/*
 * Behavior for any View that attaches without adding any logic.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.Behaviours
{
    public class ValidationGroupBehavior : Behavior<View>
    {
    }
}
