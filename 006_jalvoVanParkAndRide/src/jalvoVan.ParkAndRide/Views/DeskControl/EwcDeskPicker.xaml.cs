/*
 * Shows a popup list of desks where the user can toggle a selection and then confirm or cancel.
 * The constructor marks each desk using the name-to-number dictionary: 0 means IsTririga, any
 * other value means IsFavorite, and any desk not in the dictionary is enabled and unflagged. It
 * binds the list and, on iOS and Android, scrolls to the first desk already selected. Taps flip
 * IsSelected on allowed rows, and Add hands the whole collection to the callback before closing.
 * OnAppearing sets the shared CoreAppData.RgPluginWait flag and OnDisappearing clears it.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.ParkAndRide.Models.DeskControl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EwcDeskPicker
    {
        #region Glob. Var.
        string assignedDesk;
        event Action<bool, ObservableCollection<EntityDetails>> Callback;
        EntityDetails firstSelected;
        /// <summary>
        /// Keyed by desk name. The number decides the flags: 0 means IsTririga, anything else means
        /// IsFavorite. It is read both here and in the tap handler.
        /// </summary>
        Dictionary<string, int> _favDesks;
        #endregion
        #region Ctor.
        public EwcDeskPicker(ObservableCollection<EntityDetails> deskss, string assignedDesk, Dictionary<string, int> favDesks, Action<bool, ObservableCollection<EntityDetails>> callback)
        {
            InitializeComponent();
            Callback = callback;
            _favDesks = favDesks;
            ObservableCollection<EntityDetails> desks = new ObservableCollection<EntityDetails>();
            foreach (var item in deskss)
            {
                // For example, a value of 0 gives IsTririga true and IsFavorite false, while a
                // value of 3 gives the reverse. Both cases leave IsEnabled false.
                if (_favDesks.ContainsKey(item.EntityName))
                {
                    item.IsTririga = _favDesks[item.EntityName] == 0;
                    item.IsFavorite = _favDesks[item.EntityName] != 0;
                    item.IsEnabled = false;
                }
                else
                {
                    item.IsTririga = false;
                    item.IsFavorite = false;
                    item.IsEnabled = true;
                }
                desks.Add(item);
            }

            desksList.ItemsSource = desks;
            this.assignedDesk = assignedDesk;
            // Looks in the incoming collection, but the rebuilt list holds the same items, so
            // ScrollTo can find the match.
            firstSelected = deskss.FirstOrDefault(x => x.IsSelected);
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                case Device.Android:
                    if (firstSelected != null)
                        desksList.ScrollTo(firstSelected, ScrollToPosition.MakeVisible, true);
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region Overrides
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CoreAppData.RgPluginWait = true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CoreAppData.RgPluginWait = false;
            // Once ItemsSource is cleared, addBtn_Clicked returns early and the callback is not
            // called.
            desksList.ItemsSource = null;
            assignedDesk = "";
        }
        #endregion
        #region Popups Mthds.
        async Task ClosePopUp()
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so callers never see them.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion
        #region Events
        private void DesksList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var itm = (EntityDetails)e.Item;
            // Taps on favorite desks are ignored. Desks whose value is 0 still toggle, even though
            // they are disabled.
            if (_favDesks.ContainsKey(itm.EntityName) && !itm.IsTririga)
                return;
            // The assigned desk never changes selection state.
            if (itm.EntityName != assignedDesk)
            {
                itm.IsSelected = !itm.IsSelected;
            }
        }
        #endregion
        #region Buttons Events
        async void cancelBtn_Clicked(object sender, EventArgs e)
        {
            await ClosePopUp();
        }

        async void addBtn_Clicked(object sender, EventArgs e)
        {
            if (desksList.ItemsSource == null)
                return;
            try
            {
                ObservableCollection<EntityDetails> desks = (ObservableCollection<EntityDetails>)desksList.ItemsSource;
                // Passes every desk, not only the chosen ones, so the receiver must read
                // IsSelected to find the choice.
                Callback(true, desks);
            }
            catch (Exception exception)
            {
                AnalyticsSingleton.GetInstance.Analyze(exception);
            }
            finally
            {
                // Runs in finally, so the popup closes even if the callback throws.
                await ClosePopUp();
            }
        }
        #endregion
    }
}
