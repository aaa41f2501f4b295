/*
 * Handles a tap on a ride's label inside a cell whose XAML bindings resolve against the cell
 * itself. It reads the ride id and the approve-or-cancel choice from the label's first tap
 * recognizer, asks the user to confirm, sends the request through the API handler and then closes
 * all open popups.
 */
using System;
using jalvoVan.ParkAndRide.Download_Controller;
using jalvoVan.ParkAndRide.Helpers;
using jalvoVan.ParkAndRide.Utils;
using jalvoVan.ParkAndRide.ViewModels.Places;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrentRideViewCell : BaseTemplate
    {
        public CurrentRideViewCell()
        {
            InitializeComponent();
            BindingContext = this;
        }
        private async void AcceptOrCancelTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {


            int ViewId = Convert.ToInt32(((TapGestureRecognizer)((Label)sender).GestureRecognizers[0]).CommandParameter);
            // NumberOfTapsRequired doubles as the flag: any nonzero value, such as 1, means
            // cancel, and 0 means approve.
            bool AcceptOrCancel = Convert.ToBoolean(((TapGestureRecognizer)((Label)sender).GestureRecognizers[0]).NumberOfTapsRequired);
            string result = "";
            if (AcceptOrCancel)
            {
                result = await UiUtils.ShowMessageAsync("Cancel the Ride?", "Cancel Ride");
            }
            else
            {
                result = await UiUtils.ShowMessageAsync("Approve the Ride?", "Approve Ride");
            }

            // Only a "yes" answer goes on; any other answer leaves the ride unchanged and the
            // popups open.
            if (result.CompareTo("yes") == 0)
            {
                API_Handler.API_EventHandlerViewCurrentRides async_Handler = new API_Handler.API_EventHandlerViewCurrentRides();
                async_Handler.Handle_Cancel_Current_Ride(ViewId, AcceptOrCancel, PreferencesManager.UserCredentialProfile);

                // Runs after the request has been started, closing every popup on the stack.
                await PopupNavigation.Instance.PopAllAsync();
            }
        }

    }
}
