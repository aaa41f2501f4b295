/*
 * Supplies the group chat page's parameterless constructor, which builds the controls declared in
 * its compiled XAML through InitializeComponent and does no other setup.
 */
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms;
using jalvoVan.Core.Resources;
using PubnubApi;
using jalvoVan.Core.Helpers;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.Models.GroupChat;
using jalvoVan.Core.Models.Plus;
using jalvoVan.Core.Rides;
using jalvoVan.Core.Models.Rides;
using Prism.Navigation;

namespace jalvoVan.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupChatPage : ContentPage
    {
        public GroupChatPage()
        {
            InitializeComponent();
        }
    }
}
