/*
 * Runs the group chat page: construction builds the XAML controls and sets Android's keyboard mode
 * to resize, each appearance hides the app's universal FAB, and taps on the list or a gesture
 * target unfocus the chat input.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupChatPage : ContentPage
    {
        public GroupChatPage()
        {
            InitializeComponent();
            // Set on the whole Application rather than this page, so Resize stays in force for
            // every later page as well.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CoreAppData.GetInstance.ChangeUniversalFabVisibility(false);
        }

        public void ScrollTap(object sender, EventArgs e)
        {
            lock (new object())
            {
                var _binding = BindingContext;
            }
        }

        /// <summary>
        /// Each tap handler ignores what was tapped and only unfocuses the chat input.
        /// </summary>
        public void OnListTapped(object sender, ItemTappedEventArgs e)
        {
            chatInput.UnFocusEntry();
        }

        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            chatInput.UnFocusEntry();
        }


        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            chatInput.UnFocusEntry();
        }
    }
}
