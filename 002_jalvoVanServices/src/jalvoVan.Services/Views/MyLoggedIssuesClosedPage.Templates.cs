/*
 * Holds the closed-issues page's self-reference field and the issue card template's parent values
 * and owning page.
 */
namespace jalvoVan.Services.Views
{
    public partial class MyLoggedIssuesClosedPage
    {
        private MyLoggedIssuesClosedPage ClosedTABpage;

        private sealed partial class IssueCardTemplate
        {
            internal object[] parentValues;
            internal MyLoggedIssuesClosedPage root;
        }
    }
}
