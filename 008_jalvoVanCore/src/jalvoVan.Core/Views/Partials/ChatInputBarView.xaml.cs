/*
 * Chat input bar view whose UnFocusEntry removes keyboard focus from its chatTextInput control.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.Views.Partials
{
    public partial class ChatInputBarView : ContentView
    {
        public ChatInputBarView()
        {
            InitializeComponent();
        }

        public void UnFocusEntry()
        {
            chatTextInput.Unfocus();
        }
    }
}
