/*
 * Handles the desk cell's user events by pairing the cell's EwcModel binding context with the
 * LightingViewModel held in ParentBindingContext and passing both to view-model actions. Slider
 * values already reach the model through two-way bindings, so the drag handlers only tell the view
 * model which setting changed.
 */
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using jalvoVan.Core.Controls;
using jalvoVan.ParkAndRide.Helpers;
using jalvoVan.ParkAndRide.Models.DeskControl;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.ViewModels.DeskControl;
using System;
using System.Threading.Tasks;
using jalvoVan.Core.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightDeskCell : BaseTemplate
    {
        public LightDeskCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Task.Run starts the action on a thread-pool thread and the task is not awaited, so the
        /// handler returns at once.
        /// </summary>
        private void lightLevelSlider_DragCompleted(object sender, EventArgs e)
        {
            var desk = BindingContext as EwcModel;
            var vm = ParentBindingContext as LightingViewModel;
            Task.Run(async () => await vm.ModifyLightAction(EwcType.LightLevel, desk));
        }

        private void lightColorSlider_DragCompleted(object sender, EventArgs e)
        {
            var desk = BindingContext as EwcModel;
            var vm = ParentBindingContext as LightingViewModel;
            Task.Run(async () => await vm.ModifyLightAction(EwcType.LightColor, desk));
        }

        /// <summary>
        /// The sender's own binding context is the preset item from a repeater, while the cell's
        /// binding context is the desk.
        /// </summary>
        private void lightBtn_Clicked(object sender, EventArgs e)
        {
            var desk = BindingContext as EwcModel;
            var btn = (sender as Button).BindingContext as LightButtons;
            var vm = ParentBindingContext as LightingViewModel;
            Task.Run(async () => await vm.LightButtonAction(btn, desk));
        }

        /// <summary>
        /// Unlike the slider and button handlers, this calls the view model synchronously on the
        /// event's thread.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var s = BindingContext as EwcModel;
            var vm = ParentBindingContext as LightingViewModel;
            vm.ExpandDeskAction(s);
        }

        /// <summary>
        /// Queues the delete on the UI thread, passing null and the view model itself as the other
        /// two arguments.
        /// </summary>
        private void del_Clicked(object sender, EventArgs e)
        {
            var desk = BindingContext as EwcModel;
            var vm = ParentBindingContext as LightingViewModel;
            Device.BeginInvokeOnMainThread(async () =>
            {
                await vm.DeleteFavDeskAction(desk, null, vm);
            });
        }

        /// <summary>
        /// Queues the edit on the UI thread with the flag set to true.
        /// </summary>
        private void edit_Clicked(object sender, EventArgs e)
        {
            var desk = BindingContext as EwcModel;
            var vm = ParentBindingContext as LightingViewModel;
            Device.BeginInvokeOnMainThread(async () =>
            {
                await vm.EditFavDeskAction(desk, true);
            });
        }
    }
}
