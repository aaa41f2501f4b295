/*
 * Drives the lighting panel for desks: button taps set a desk's light level or colour value, then
 * a shared routine refreshes that desk's button states and posts the change through the base
 * class. Calls are serialised through the inherited IsBusy flag. A separate routine fills
 * NewDeskCollection with a fixed set of four desks, each with its buttons pre-set from its values.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.ParkAndRide.Models.DeskControl;
using jalvoVan.ParkAndRide.Services;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.DeskControl
{
    public class LightingViewModel : BaseDeskControl
    {
        public LightingViewModel(INavigationService navigationService, IEwcServices eWCServices) : base(navigationService, eWCServices)
        {
            // Each command is enabled only while the inherited CanNavigate is true, and Prism
            // re-checks this whenever that property raises a change notification.
            ControlOthersCommand = new DelegateCommand(async () =>
            {
                await ControlOthersCommandAction(EWCPostObj, UserFavDeskList, true, true);
            }).ObservesCanExecute(() => CanNavigate);

            ChangeDefaultCommand = new DelegateCommand(async () =>
            {
                await ChangeDefaultAction(null, this);
            }).ObservesCanExecute(() => CanNavigate);

            EditFavDeskCommand = new DelegateCommand<EwcModel>(async x =>
            {
                await EditFavDeskAction(x, true);
            }).ObservesCanExecute(() => CanNavigate);

            DeleteFavDeskCommand = new DelegateCommand<EwcModel>(async x =>
            {
                await DeleteFavDeskAction(x, null, this);
            }).ObservesCanExecute(() => CanNavigate);
        }

        /// <summary>
        /// Takes the action type plus a desk whose LightLevelElement or LightColorElement has
        /// already been set. It parses that string value to refresh the matching button group, then
        /// posts the change.
        /// </summary>
        public async Task ModifyLightAction(EwcType actionType, EwcModel desk)
        {
            try
            {
                // Returns at once if a call is already running, so a second tap during a post is
                // dropped rather than queued.
                if (IsBusy)
                    return;

                // The post model is built from the desk before the buttons are adjusted. It
                // carries the value set by the caller.
                var EWCObj = new EwcPostModel(desk);

                IsBusy = true;
                // Only the button group for the changed property is refreshed. A desk in any other
                // action type only gets the post.
                if (actionType == EwcType.LightColor)
                    AdjustColorButtons(Convert.ToDouble(desk.LightColorElement), desk.ColorButtons);

                else if (actionType == EwcType.LightLevel)
                    AdjustBrightnessButtons(Convert.ToDouble(desk.LightLevelElement), desk.BrightnessButtons);

                await PostEwcChange(actionType, EWCObj);

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        public async Task LightButtonAction(LightButtons btn, EwcModel desk)
        {
            // Ids 0 to 3 set the level and ids 4 to 7 set the colour. Any other id leaves the desk
            // unchanged, but the desk is still posted.
            switch (btn.Id)
            {
                case 0:
                    desk.LightLevelElement = "0";
                    break;
                case 1:
                    desk.LightLevelElement = "33.5";
                    break;
                case 2:
                    desk.LightLevelElement = "60.7";
                    break;
                case 3:
                    desk.LightLevelElement = "95";
                    break;
                case 4:
                    desk.LightColorElement = "2600";
                    break;
                case 5:
                    desk.LightColorElement = "3272";
                    break;
                case 6:
                    desk.LightColorElement = "3787.5";
                    break;
                case 7:
                    desk.LightColorElement = "4500";
                    break;
            }

            // For example, id 2 sets level "60.7" and posts LightLevel, while id 5 sets colour
            // "3272" and posts LightColor.
            var actionType = btn.Id < 4 ? EwcType.LightLevel : EwcType.LightColor;

            await ModifyLightAction(actionType, desk);
        }

        public void GetNewDesks()
        {
            MainView = true;
            IsDefaultVisible = false;
            // Clearing first means that calling this again replaces the four desks instead of
            // adding copies.
            NewDeskCollection.Clear();

            var d1 = new EwcModel
            {
                CubicNumber = "B3-32",
                IsDefault = true,
                LightColorElement = "3600",
                LightLevelElement = "50",
                IsLight = true
            };

            var d2 = new EwcModel
            {
                CubicNumber = "B3-31",
                IsDefault = false,
                LightColorElement = "3600",
                LightLevelElement = "50",
                IsLight = true
            };

            var d3 = new EwcModel
            {
                CubicNumber = "B3-30",
                IsDefault = false,
                LightColorElement = "3600",
                LightLevelElement = "50",
                IsLight = true
            };

            var d4 = new EwcModel
            {
                CubicNumber = "B3-35",
                IsDefault = false,
                LightColorElement = "3600",
                LightLevelElement = "50",
                IsLight = true
            };

            var lstOfDesks = new List<EwcModel>();

            lstOfDesks.Add(d1);
            lstOfDesks.Add(d2);
            lstOfDesks.Add(d3);
            lstOfDesks.Add(d4);


            // Buttons are set before each desk is added to the collection, so the view shows the
            // right selection from the start.
            foreach (var desk in lstOfDesks)
            {
                AdjustBrightnessButtons(Convert.ToDouble(desk.LightLevelElement), desk.BrightnessButtons);
                AdjustColorButtons(Convert.ToDouble(desk.LightColorElement), desk.ColorButtons);
                NewDeskCollection.Add(desk);
            }
        }
    }
}
