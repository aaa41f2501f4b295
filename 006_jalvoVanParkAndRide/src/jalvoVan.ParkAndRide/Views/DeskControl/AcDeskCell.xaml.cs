/*
 * Routes gestures on one desk cell to the parent's view model, passing the desk the cell is bound
 * to. Each handler reads the desk from BindingContext and the view model from
 * ParentBindingContext, then calls the matching view-model action. The temperature call runs on a
 * thread-pool task, while delete and edit are posted to the main thread.
 */
using System;
using System.Threading.Tasks;
using jalvoVan.ParkAndRide.Models.DeskControl;
using jalvoVan.ParkAndRide.ViewModels.DeskControl;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcDeskCell : Helpers.BaseTemplate
    {
        public AcDeskCell()
        {
            InitializeComponent();
        }

        private void Slider_DragCompleted(object sender, EventArgs e)
        {
            EwcModel desk = BindingContext as EwcModel;
            EnvironmentViewModel vm = ParentBindingContext as EnvironmentViewModel;
            // The await runs inside Task.Run, so the temperature action starts off the UI thread.
            Task.Run(async () =>
            {
                await vm.TemparatureCommandAction(desk);
            });
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            EwcModel s = BindingContext as EwcModel;
            // Taps do nothing while ShowShimmer is true on the bound desk.
            if (s.ShowShimmer == false)
            {
                EnvironmentViewModel vm = ParentBindingContext as EnvironmentViewModel;
                vm.ExpandDeskAction(s);
            }
        }

        private void del_Clicked(object sender, EventArgs e)
        {
            EwcModel desk = BindingContext as EwcModel;
            EnvironmentViewModel vm = ParentBindingContext as EnvironmentViewModel;
            // Delete and edit are queued on the main thread, unlike the temperature call above.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await vm.DeleteFavDeskAction(desk, vm, null);
            });
        }

        private void edit_Clicked(object sender, EventArgs e)
        {
            EwcModel desk = BindingContext as EwcModel;
            EnvironmentViewModel vm = ParentBindingContext as EnvironmentViewModel;
            Device.BeginInvokeOnMainThread(async () =>
            {
                await vm.EditFavDeskAction(desk,false);
            });
        }
    }

}
