/*
 * Loads the user's featured-card preferences from the main service, lets the user switch cards on
 * or off, and posts the changed set back. When the view model is built, it starts a background
 * fetch. The fetch fills MainFeature and MainFeatureCopyList with the same FeaturedCard objects. A
 * toggle goes to SwitchEnableCommandAction, which updates the card's IsEnabled and calls
 * SaveCardPreference. That method stages a snapshot in SmartAppData.FeatureCardsListData. The save
 * command posts only that staged list. On success it moves the list into
 * SmartAppData.FeatureCardsLists and navigates back. On failure it shows a popup.
 */
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

using jalvoVan.Core;
using jalvoVan.Core.Models;
using jalvoVan.Core.ViewModels;

using jalvoVan.Services;
using Rg.Plugins.Popup.Services;
using jalvoVan.Views.Popups;
using jalvoVan.Models;
using jalvoVan.Core.Resources;

namespace jalvoVan.ViewModels
{
    public class FeaturedCardViewModel : ViewModelBase
    {
        readonly IMainServices _mainServices;
        public bool CheckIconVisisble
        {
            get { return _CheckIconVisisble; }
            set
            {
                _CheckIconVisisble = value;
                RaisePropertyChanged(nameof(CheckIconVisisble));
            }
        }
        public ICommand SwitchEnableCommand { get; private set; }
        /// <summary>
        /// Holds the same FeaturedCard instances as MainFeature, not copies.
        /// SwitchEnableCommandAction searches it to confirm a toggled card's ID was loaded.
        /// </summary>
        public List<FeaturedCard> MainFeatureCopyList { get; set; }
        private bool _CheckIconVisisble = true;
        private ObservableCollection<FeaturedCard> _mainFeature = new ObservableCollection<FeaturedCard>();
        public ObservableCollection<FeaturedCard> MainFeature
        {
            get { return _mainFeature; }
            set
            {
                _mainFeature = value;
                RaisePropertyChanged(nameof(MainFeature));
            }
        }
        public ICommand SaveFeaturedButtonTapped { get; private set; }
        public FeaturedCardViewModel(IMainServices mainServices,
            IPageDialogService dialogService, INavigationService navigationService) : base(navigationService)
        {
            CheckIconVisisble = true;
            _mainServices = mainServices;
            MainFeature = new ObservableCollection<FeaturedCard>();
            MainFeatureCopyList = new List<FeaturedCard>();
            SwitchEnableCommand = new Command<FeaturedCard>(SwitchEnableCommandAction);
            SaveFeaturedButtonTapped = new Command(async () => await SaveFeatureCardPreferenceList());
            // The fetch is started on the thread pool and not awaited, so the constructor returns
            // before MainFeature is filled. Exceptions inside the fetch are caught and sent to
            // analytics.
            Task.Run(async () => await FetchCardPreferences());
        }

        private async Task FetchCardPreferences()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                IsBusy = true;
                try
                {
                    CardSettingsResponse response = await _mainServices.GetCardPreferenes(AppData.UserID);
                    if (response.Code == HttpResponseCode.Instance.Success)
                    {
                        var obFeature = new ObservableCollection<FeaturedCard>();
                        foreach (var item in response.CardPreferences)
                        {
                            // Convert.ToBoolean on the integer flag gives false for 0 and true for
                            // any other value. For example, IsEnabled 1 gives CardStatus true.
                            item.CardStatus = Convert.ToBoolean(item.IsEnabled);
                            obFeature.Add(item);
                        }
                        MainFeature = new ObservableCollection<FeaturedCard>(obFeature);
                        foreach (var item in MainFeature)
                        {
                            // Items are appended without clearing first, so the copy list contains
                            // whatever it held before plus these references.
                            MainFeatureCopyList.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }
        /// <summary>
        /// Set by a real toggle change. It is cleared only after a post attempt returns a response,
        /// not when the post throws.
        /// </summary>
        bool isChanged;
        public void SaveCardPreference()
        {
            try
            {
                if (isChanged)
                {
                    // A fresh list is handed to SmartAppData. Clearing MainFeatureCopyList on the
                    // next line therefore does not empty the staged data.
                    var dataClone = new List<FeaturedCard>();
                    MainFeatureCopyList.Clear();
                    foreach (var item in MainFeature)
                    {
                        dataClone.Add(item);
                        MainFeatureCopyList.Add(item);
                    }
                    SmartAppData.FeatureCardsListData = dataClone;
                    CheckIconVisisble = true;
                }
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Guards against a second post while one is awaiting. It is set back to true after the
        /// response arrives or when an exception is caught.
        /// </summary>
        bool IsSaveClicked = true;
        public async Task SaveFeatureCardPreferenceList()
        {
            // If nothing has been staged, the command does nothing and shows no alert.
            if (SmartAppData.FeatureCardsListData.Count > 0)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    if (IsSaveClicked)
                    {
                        IsSaveClicked = false;
                        try
                        {
                            IsBusy = true;
                            var mydata = new PostCardSettings { Cards = SmartAppData.FeatureCardsListData };

                            var response = await _mainServices.PostCardsPreference(mydata);
                            // Reset right after the await, before the code is checked, so a failed
                            // save can be retried.
                            IsSaveClicked = true;
                            if (response.Response.Code == HttpResponseCode.Instance.Success)
                            {
                                // Moves the staged cards into the committed list. Clearing the
                                // staged list makes a later save with no new toggles a no-op.
                                SmartAppData.FeatureCardsLists.Clear();
                                foreach (var item in SmartAppData.FeatureCardsListData)
                                {
                                    SmartAppData.FeatureCardsLists.Add(item);
                                }
                                SmartAppData.FeatureCardsListData.Clear();
                                CheckIconVisisble = true;
                                await NavigationService.GoBackAsync();
                            }
                            else
                            {
                                // On a non-success code the staged data is kept and the popup is
                                // shown.
                                await SaveMyFeaturedCardSettingsMethod();
                            }
                            isChanged = false;
                        }
                        catch (Exception ex)
                        {
                            IsSaveClicked = true;
                            CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                            await SaveMyFeaturedCardSettingsMethod();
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
        private async Task SaveMyFeaturedCardSettingsMethod()
        {
            // Unsubscribing first keeps repeated failures from stacking handlers. The handler
            // removes itself the first time the popup sends the message.
            MessagingCenter.Unsubscribe<SavePreferencesPopUp>(this, "SaveMyFeaturedCardSettings");
            MessagingCenter.Subscribe<SavePreferencesPopUp>(this, "SaveMyFeaturedCardSettings", sender =>
            {
                MessagingCenter.Unsubscribe<SavePreferencesPopUp>(this, "SaveMyFeaturedCardSettings");
            });
            var popup = new SavePreferencesPopUp(AppResources.CouldntSaveFeatureCard, true);
            await PopupNavigation.Instance.PushAsync(popup, true);
        }

        public void SwitchEnableCommandAction(FeaturedCard card)
        {
            try
            {
                if (card != null)
                {
                    int enabled;
                    // Turns the toggle's boolean into the same integer scheme as IsEnabled. For
                    // example, CardStatus true gives StatusCheck.Check.
                    if (card.CardStatus)
                        enabled = (int)StatusCheck.Check;
                    else
                        enabled = (int)StatusCheck.UnChecked;
                    for (int i = 0; i < MainFeatureCopyList.Count; i++)
                    {
                        // The second test does not depend on i. The loop therefore only checks
                        // that the card's ID is in the copy list and that its IsEnabled differs
                        // from the toggle. If they already agree, nothing is marked changed.
                        if (MainFeatureCopyList[i].CardID == card.CardID && enabled != card.IsEnabled)
                        {
                            if (card.CardStatus)
                                card.IsEnabled = (int)StatusCheck.Check;
                            else
                                card.IsEnabled = (int)StatusCheck.UnChecked;
                            isChanged = true;
                            SaveCardPreference();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

    }
}
