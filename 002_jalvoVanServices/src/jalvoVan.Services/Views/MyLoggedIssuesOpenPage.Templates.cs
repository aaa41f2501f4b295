using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class MyLoggedIssuesOpenPage
    {
        /// <summary>
        /// An open service request.
        /// </summary>
        private sealed class IssueItemTemplateLoader
        {
            internal object[] parentValues;
            internal MyLoggedIssuesOpenPage root;

            internal object LoadDataTemplate() => root.CreateIssueCell();
        }

        /// <summary>
        /// Room under the list for the floating new-request button.
        /// </summary>
        private sealed class IssueFooterTemplateLoader
        {
            internal object[] parentValues;
            internal MyLoggedIssuesOpenPage root;

            internal object LoadDataTemplate() => new StackLayout { HeightRequest = 80, BackgroundColor = Color.Transparent };
        }
    }
}
