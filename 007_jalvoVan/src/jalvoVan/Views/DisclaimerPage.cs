/*
 * Exposes DisclaimerPageForIR4 unchanged under the name DisclaimerPage.
 */
namespace jalvoVan.Views
{
    public class DisclaimerPage : DisclaimerPageForIR4
    {
    }
}
