/*
 * Asks for confirmation and reports it through the constructor's callback, which receives true
 * only when the tapped button's ClassId is "1"; every button routed here then closes the popup.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteFavDeskPopUp : PopupPage
    {
       
        public DeleteFavDeskPopUp(Action<bool> callback)
        {
            InitializeComponent();
            Callback = callback;
        }

        event Action<bool> Callback;

        async void Button_Clicked(object sender, EventArgs e)
        {

            if ((sender as Button).ClassId == "1")
            {
                // A null callback makes this throw, so the popup is not closed.
                Callback(true);

            }
            await Core.CoreAppData.GetInstance.RemovePopupPageMethod(false);
        }
    }
}
