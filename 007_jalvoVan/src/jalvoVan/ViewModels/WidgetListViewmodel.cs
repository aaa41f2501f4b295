/*
 * Backs a screen that lists widgets a user can switch on or off and saves those choices to a
 * service. The constructor fills the list with six shimmer placeholders, then fetches the real
 * preferences on a background task and swaps them in on the main thread. Each tap toggles a
 * non-default widget's enabled flag and styling, then copies the whole visible list into
 * SmartAppData.WidgetsListData, which the save command posts. A successful save clears that shared
 * list and navigates back, while a failed response or an exception shows a popup instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Models;
using jalvoVan.Services;
using jalvoVan.Views;
using jalvoVan.Views.Popups;
using Newtonsoft.Json;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ViewModels
{
    public class WidgetListViewmodel : ViewModelBase
    {
        /// <summary>
        /// Acts as a gate: it is set false while a save request is in flight so repeated taps are
        /// ignored, and reset to true once the request returns or throws.
        /// </summary>
        bool IsSaveClicked = true;
        bool _CheckIconVisisble = true;
        public bool CheckIconVisisble
        {
            get
            {
                return _CheckIconVisisble;
            }
            set
            {
                _CheckIconVisisble = value;
                // Even when false is assigned, the value is forced back to true while
                // SmartAppData.WidgetsListData is empty, that is, before any widget has been
                // toggled.
                if (SmartAppData.WidgetsListData.Count == 0)
                {
                    _CheckIconVisisble = true;
                }
                RaisePropertyChanged("CheckIconVisisble");
            }

        }

        readonly IMainServices _mainServices;
        ObservableCollection<WidgetsModel> _widgetsList;
        public ObservableCollection<WidgetsModel> WidgetsList
        {
            get { return _widgetsList; }
            set
            {
                _widgetsList = value;
                RaisePropertyChanged("WidgetsList");
            }
        }
        public ICommand WidgetChangeCommand { get; private set; }
        public ICommand SaveWidgetPreferenceCommand { get; private set; }

        public WidgetListViewmodel(IMainServices mainServices, INavigationService navigationService) : base(navigationService)
        {
            CheckIconVisisble = true;
            _mainServices = mainServices;
            WidgetChangeCommand = new Command<WidgetsModel>(WidgetChangeAction);
            SaveWidgetPreferenceCommand = new Command(async () =>
            {
                await SaveWidgetPreference();
            });
            // Placeholders are loaded synchronously so the view has content at once; the fetch
            // below runs through Task.Run without being awaited, so the constructor returns before
            // real data arrives.
            LoadPlaceHolderData();
            Task.Run(async () => { await GetWidgetsList(); });

        }

        public async Task SaveWidgetPreference()
        {
            // Nothing is sent unless a widget has been toggled since the last successful save,
            // because only WidgetChangeAction fills this shared list.
            if (SmartAppData.WidgetsListData.Count > 0)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    if (IsSaveClicked)
                    {
                        IsBusy = true;
                        IsSaveClicked = false;
                        try
                        {
                            PostWidgetSettings settings = new PostWidgetSettings()
                            {
                                Widgets = SmartAppData.WidgetsListData
                            };

                            PostWidgetSettings result = await _mainServices.PostWidgetsPreference(settings);
                            // The gate reopens as soon as any response arrives, whether or not its
                            // code indicates success.
                            IsSaveClicked = true;
                            if (result.Response.Code == HttpResponseCode.Instance.Success)
                            {
                                CheckIconVisisble = true;
                                // Clearing the shared list means a later save without new toggles
                                // does nothing, because of the Count check above.
                                SmartAppData.WidgetsListData.Clear();
                                await NavigationService.GoBackAsync();
                            }
                            else
                            {
                                // A non-success response code leads to the same popup that an
                                // exception does.
                                await SaveMyWidgetSettingsMethod();
                            }
                        }
                        catch (Exception e)
                        {
                            IsSaveClicked = true;
                            // IsBusy is cleared before awaiting the popup so the busy state is not
                            // held while it shows; the finally block clears it again.
                            IsBusy = false;
                            AnalyticsSingleton.GetInstance.Analyze(e);
                            await SaveMyWidgetSettingsMethod();
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
        }

        private async Task SaveMyWidgetSettingsMethod()
        {
            // Unsubscribing first keeps repeated failures from stacking duplicate handlers; the
            // handler removes its own subscription once the popup sends the message.
            MessagingCenter.Unsubscribe<SavePreferencesPopUp>(this, "SaveMyWidgetSettings");
            MessagingCenter.Subscribe<SavePreferencesPopUp>(this, "SaveMyWidgetSettings", (sender) =>
            {
                MessagingCenter.Unsubscribe<SavePreferencesPopUp>(this, "SaveMyWidgetSettings");
            });
            SavePreferencesPopUp popup = new SavePreferencesPopUp(AppResources.CouldntSaveWidgets, false);
            await PopupNavigation.Instance.PushAsync(popup, true);
        }

        private async Task GetWidgetsList()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;

                    WidgetSettingsResponse result = await _mainServices.GetWidgetPreferences(AppData.UserID);
                    // On a non-success code the list is left as it is, so the placeholders stay on
                    // screen.
                    if (result.Code == HttpResponseCode.Instance.Success)
                    {
                        // The collection is rebuilt on the main thread because this method runs
                        // from Task.Run and the bound list belongs to the UI.
                        Device.BeginInvokeOnMainThread(() => {
                            WidgetsList = new ObservableCollection<WidgetsModel>();
                            foreach (WidgetsModel widget in result.WidgetPreferences)
                            {
                                // Every widget starts with grey disabled styling and the "_b.png"
                                // image; those with IsEnabled equal to 1 are then given white
                                // text, their own WidgetColor and the "_w.png" image. For example,
                                // WidgetImage "news" yields "news_b.png" when disabled and
                                // "news_w.png" when enabled.
                                widget.TextColor = Color.FromHex("#BBBBBB");
                                widget.BGColor = "#BBBBBB";
                                widget.WidgetImageName = widget.WidgetImage + "_b.png";
                                if (widget.IsEnabled == 1)
                                {
                                    widget.TextColor = Color.White;
                                    widget.BGColor = widget.WidgetColor;
                                    widget.WidgetImageName = widget.WidgetImage + "_w.png";
                                }
                                WidgetsList.Add(widget);
                            }
                        });
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        void WidgetChangeAction(WidgetsModel product)
        {
            // Widgets whose IsDefault is not 0 cannot be toggled, and tapping them leaves the
            // shared list unchanged.
            if (product.IsDefault == 0)
            {
                if (product.IsEnabled == 1)
                {
                    product.IsEnabled = 0;
                    product.TextColor = Color.FromHex("#BBBBBB");
                    product.BGColor = "#BBBBBB";
                    product.WidgetImageName = product.WidgetImage + "_b.png";
                }
                else
                {
                    product.IsEnabled = 1;
                    product.TextColor = Color.White;
                    product.BGColor = product.WidgetColor;
                    product.WidgetImageName = product.WidgetImage + "_w.png";
                }
                // A new List holding the whole visible collection, not just the changed item, is
                // stored, so the save posts the full set. It holds the same item objects, so later
                // toggles also show up in it.
                SmartAppData.WidgetsListData = new List<WidgetsModel>(WidgetsList);
            }
        }

        private void LoadPlaceHolderData()
        {
            WidgetsList = new ObservableCollection<WidgetsModel>();
            // Six placeholders, each with a blank-space name and ShowShimmer set, give the layout
            // something to render while the fetch runs.
            for (int i = 0; i < 6; i++)
            {
                WidgetsModel model = new WidgetsModel()
                {
                    WidgetName = "                       ",
                    BGColor = "#BBBBBB",
                    WidgetImageName = "image_placeholder.png",
                    ShowShimmer = true,
                };
                WidgetsList.Add(model);
            }
        }
    }
}
