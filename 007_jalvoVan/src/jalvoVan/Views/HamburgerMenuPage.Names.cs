/*
 * Declares the menu page's named self-reference and version labels, plus two loader classes that
 * build group-header and menu-item content from their root page's template factories.
 */
using Xamarin.Forms;

namespace jalvoVan.Views
{
    public partial class HamburgerMenuPage : MasterDetailPage
    {
        HamburgerMenuPage groupPage;
        Label versionLbl;
        Label UpdateLbl;

        class GroupHeaderTemplateLoader
        {
            /// <summary>
            /// Must be set before LoadDataTemplate runs; a null root throws there.
            /// </summary>
            public HamburgerMenuPage root;
            public object[] parentValues;

            public object LoadDataTemplate()
            {
                return root.CreateGroupHeaderTemplate().CreateContent();
            }
        }

        class MenuItemTemplateLoader
        {
            public HamburgerMenuPage root;
            public object[] parentValues;

            public object LoadDataTemplate()
            {
                return root.LoadDataTemplate().CreateContent();
            }
        }
    }
}
