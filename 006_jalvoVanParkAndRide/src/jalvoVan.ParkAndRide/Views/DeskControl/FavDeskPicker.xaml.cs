/*
 * Shows a popup listing desks, each with a switch, so the user can pick one favourite desk, and
 * saves that choice when the popup closes. The constructor remembers which desk was default on
 * entry and sizes the frame by desk count. The switch handler keeps at most one desk marked
 * default. OnDisappearing compares the final default with the remembered one and, if it changed,
 * passes it to a view model's UpdateDefaultDeskAsync.
 */
using jalvoVan.Core;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.DeskControl;
using jalvoVan.ParkAndRide.ViewModels.DeskControl;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavDeskPicker : PopupPage
    {
        readonly EnvironmentViewModel _evm;
        readonly LightingViewModel _lvm;
        readonly EwcModel _currentFavDesk;
        /// <summary>
        /// _isToggled starts true, so the first Toggled event is ignored; _onDisapper stops the
        /// switch handler once the page is closing.
        /// </summary>
        bool _isToggled = true, _onDisapper;

        public FavDeskPicker(ObservableCollection<EwcModel> desks, 
                                EnvironmentViewModel evm,
                                LightingViewModel lvm)
        {
            InitializeComponent();
            _evm = evm;
            _lvm = lvm;
            // Default desk on entry, used both to restore it and to detect a change on close.
            _currentFavDesk = desks.FirstOrDefault(x => x.IsDefaultDesk);
            // Height grows by 50 per desk, plus 40 on UWP, capped at four desks; for example,
            // three desks on Android give 200. Zero or more than four desks use the four-desk
            // height.
            switch (desks.Count)
            {
                case 1:
                    cFrame.HeightRequest = Device.RuntimePlatform == "UWP" ? 140 : 100;
                    break;
                case 2:
                    cFrame.HeightRequest = Device.RuntimePlatform == "UWP" ? 190 : 150;
                    break;
                case 3:
                    cFrame.HeightRequest = Device.RuntimePlatform == "UWP" ? 240 : 200;
                    break;
                case 4:
                    cFrame.HeightRequest = Device.RuntimePlatform == "UWP" ? 290 : 250;
                    break;
                default:
                    cFrame.HeightRequest = Device.RuntimePlatform == "UWP" ? 290 : 250;
                    break;
            }
            deskList.ItemsSource = desks;
        }

        void favSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            if (_onDisapper)
                return;
            // Only every other Toggled event is handled: one is swallowed by flipping the flag,
            // and the next is processed and sets it back.
            if (_isToggled)
            { _isToggled = false; return; }
            _isToggled = true;
            var s = (sender as Switch).BindingContext as EwcModel;
            // Clearing every other desk leaves the toggled desk as the only possible default.
            foreach (EwcModel item in deskList.ItemsSource)
            {
                if (item.CubicNumber != s.CubicNumber)
                    item.IsDefaultDesk = false;
            }
            var tririgaDesk = (deskList.ItemsSource as ObservableCollection<EwcModel>)
                    .FirstOrDefault(x => x.IsTririga);
            // Switching the chosen desk off leaves no default, so one is restored: the original
            // favourite when no Tririga desk exists, otherwise only the Tririga desk.
            if(!s.IsDefaultDesk)
            {
                if (tririgaDesk == null && _currentFavDesk != null)
                {
                    // Setting the flag before restoring the switch makes the next Toggled event be
                    // skipped.
                    _isToggled = true;
                    _currentFavDesk.IsDefaultDesk = true;
                    return;
                }
                else
                {
                    foreach (EwcModel item in deskList.ItemsSource)
                    {
                        item.IsDefaultDesk = item.IsTririga;
                    }
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _onDisapper = true;
            var newFacDesk = (deskList.ItemsSource as ObservableCollection<EwcModel>)
                .FirstOrDefault(x => x.IsDefaultDesk);
            if (newFacDesk != null)
            {
                // Nothing is saved when the default desk is unchanged, compared by CubicNumber.
                if (_currentFavDesk != null &&
                    _currentFavDesk.CubicNumber == newFacDesk.CubicNumber)
                    return;
                // The save runs on a background task that is not awaited; the environment view
                // model takes precedence over the lighting one.
                if(_evm != null)
                {
                    Task.Run(async () => { await _evm.UpdateDefaultDeskAsync(newFacDesk, _evm, _lvm); });
                    return;
                }
                if (_lvm != null)
                {
                    Task.Run(async () => { await _lvm.UpdateDefaultDeskAsync(newFacDesk, _evm, _lvm); });
                }
            }
        }

        async void clsBtn_Clicked(object sender, System.EventArgs e)
        {
            // Closes this popup through the shared app data instance.
            await CoreAppData.GetInstance.RemovePopupPageMethod(true);
        }
    }
}
