/*
 * Shows one food item's details from the data passed in navigation, and offers navigation back, to
 * the item's feedback page and to an image popup. OnNavigatedTo accepts either a popular or a
 * special food entry and turns its fields into display strings, using a not-available text for
 * empty ingredient and nutrition lists. CanNavigate gates the feedback and image commands through
 * ObservesCanExecute. Each of those actions sets it false while navigating and true again in its
 * finally, so repeated taps can't start a second navigation. The food title is forwarded to the
 * feedback page as "FoodName".
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.FoodAndEntertainment.Models;
using jalvoVan.FoodAndEntertainment.Services;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.ViewModels
{
    /// <summary>
    /// Represents the Food and Dining Detail Page View Model class.
    /// </summary>
    /// <seealso cref="jalvoVan.Core.ViewModels.ViewModelBase" />
    public class FoodAndDiningDetailPageViewModel : ViewModelBase
    {
        #region Private Fields
        /// <summary>
        /// Backs CanNavigate; the constructor sets it true so the gated commands start enabled.
        /// </summary>
        private bool _canNavigate;
        private string foodDinFoodTitle;
        private string foodDinSubCategoryName;
        private string foodDinFoodDesc;
        private string foodDinFoodNutrition;
        private string foodDinFoodIngredients;
        private string likes;
        private string commentsCount;
        private string foodDinCategory;
        private string foodDinPrice;
        private string foodImage;
        #endregion

        #region Public Properties
        /// <summary>
        /// Like the other string properties below, this raises PropertyChanged only when the value
        /// actually changes, so setting the same text again causes no UI update.
        /// </summary>
        public string FoodDinFoodTitle
        {
            get
            {
                return foodDinFoodTitle;
            }
            set
            {
                if (foodDinFoodTitle != value)
                {
                    foodDinFoodTitle = value;
                    RaisePropertyChanged(nameof(FoodDinFoodTitle));
                }
            }
        }
        public string FoodDinSubCategoryName
        {
            get
            {
                return foodDinSubCategoryName;
            }
            set
            {
                if (foodDinSubCategoryName != value)
                {
                    foodDinSubCategoryName = value;
                    RaisePropertyChanged(nameof(FoodDinSubCategoryName));
                }
            }
        }
        public string FoodDinFoodDesc
        {
            get
            {
                return foodDinFoodDesc;
            }
            set
            {
                if (foodDinFoodDesc != value)
                {
                    foodDinFoodDesc = value;
                    RaisePropertyChanged(nameof(FoodDinFoodDesc));
                }
            }
        }
        public string FoodDinFoodNutrition
        {
            get
            {
                return foodDinFoodNutrition;
            }
            set
            {
                if (foodDinFoodNutrition != value)
                {
                    foodDinFoodNutrition = value;
                    RaisePropertyChanged(nameof(FoodDinFoodNutrition));
                }
            }
        }
        public string FoodDinFoodIngredients
        {
            get
            {
                return foodDinFoodIngredients;
            }
            set
            {
                if (foodDinFoodIngredients != value)
                {
                    foodDinFoodIngredients = value;
                    RaisePropertyChanged(nameof(FoodDinFoodIngredients));
                }
            }
        }
        public string Likes
        {
            get
            {
                return likes;
            }
            set
            {
                if (likes != value)
                {
                    likes = value;
                    RaisePropertyChanged(nameof(Likes));
                }
            }
        }
        public string CommentsCount
        {
            get
            {
                return commentsCount;
            }
            set
            {
                if (commentsCount != value)
                {
                    commentsCount = value;
                    RaisePropertyChanged(nameof(CommentsCount));
                }
            }
        }
        public string FoodDinCategory
        {
            get
            {
                return foodDinCategory;
            }
            set
            {
                if (foodDinCategory != value)
                {
                    foodDinCategory = value;
                    RaisePropertyChanged(nameof(FoodDinCategory));
                }
            }
        }
        public string FoodDinPrice
        {
            get
            {
                return foodDinPrice;
            }
            set
            {
                if (foodDinPrice != value)
                {
                    foodDinPrice = value;
                    RaisePropertyChanged(nameof(FoodDinPrice));
                }
            }
        }
        public string FoodImage
        {
            get
            {
                return foodImage;
            }
            set
            {
                if (foodImage != value)
                {
                    foodImage = value;
                    RaisePropertyChanged(nameof(FoodImage));
                }
            }
        }
        /// <summary>
        /// Unlike the string properties, this raises PropertyChanged on every set;
        /// ObservesCanExecute listens for that notification to re-evaluate whether the feedback and
        /// image commands can run.
        /// </summary>
        public bool CanNavigate
        {
            get { return _canNavigate; }
            set
            {
                _canNavigate = value;
                RaisePropertyChanged(nameof(CanNavigate));
            }
        }
        #endregion

        #region Public Command Properties

        public ICommand CloseDetailPageCommand { get; private set; }

        public ICommand FeedbackPageCommand { get; private set; }

        public ICommand ImagePopUpCommand { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FoodAndDiningDetailPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="servicesListFoodandDining">The food and dining services.</param>
        public FoodAndDiningDetailPageViewModel(INavigationService navigationService, IFoodAndDiningServices servicesListFoodandDining) : base(navigationService)
        {
            try
            {
                CanNavigate = true;
                // Closing uses a plain Command, so it is not gated by CanNavigate and stays
                // available during navigation.
                CloseDetailPageCommand = new Command(async () => await CloseDetailPageAction());

                // ObservesCanExecute ties each command's CanExecute to CanNavigate, so the bound
                // controls are disabled while it is false.
                FeedbackPageCommand = (new DelegateCommand(async () => await FeedbackPageAction()))
                    .ObservesCanExecute(() => CanNavigate);

                ImagePopUpCommand = new DelegateCommand<object>(async (x) => await ImageSelectedAction(x)).ObservesCanExecute(() => CanNavigate);
            }
            catch (Exception e)
            {
                // A failure while building the commands is only logged; the view model is still
                // created with whatever commands were already assigned.
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        #endregion

        #region CloseDetail Page Action
        /// <summary>
        /// Closes the detail page action.
        /// </summary>
        /// <returns></returns>
        private async System.Threading.Tasks.Task CloseDetailPageAction()
        {
            await NavigationService.GoBackAsync();
        }
        #endregion

        #region Feedback Page Action
        /// <summary>
        /// Feedbacks the page action.
        /// </summary>        
        private async System.Threading.Tasks.Task FeedbackPageAction()
        {
            try
            {
                // Disables the gated commands before navigating; the finally re-enables them even
                // when navigation throws.
                CanNavigate = false;

                // Guests navigate nowhere, so for them the tap has no visible effect.
                if (!CoreAppData.IsGuest)
                {
                    NavigationParameters navigationParams = new NavigationParameters();

                    // "FoodName" is the key FoodAndDiningFeedbackViewModel reads in its
                    // OnNavigatedTo to query feedback for this title.
                    navigationParams.Add("FoodName", FoodDinFoodTitle);

                    await NavigationService.NavigateAsync(NavigationData.FoodAndDiningFeedbackPage, navigationParams);
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                CanNavigate = true;
            }

        }
        #endregion

        #region OnNavigatedTo
        /// <summary>
        /// Called when the page is navigated to.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            SpecialFoodData allPostData;
            try
            {
                // Parameters without either key leave every property unchanged.
                if (parameters.ContainsKey("SelectedPopularFoodData") || parameters.ContainsKey("SelectedSpecialFoodData"))
                {
                    // When both keys are present, the popular entry wins. The two sources store
                    // likes under different properties, Likes and FoodDinLikes, which is why only
                    // that line differs between the branches.
                    if (parameters.ContainsKey("SelectedPopularFoodData"))
                    {
                        // The as-cast gives null for a value of another type; the next member
                        // access then throws into the catch, and the properties stay unset.
                        allPostData = parameters["SelectedPopularFoodData"] as SpecialFoodData;
                        Likes = allPostData.Likes;

                    }
                    else
                    {
                        allPostData = parameters["SelectedSpecialFoodData"] as SpecialFoodData;
                        Likes = allPostData.FoodDinLikes;
                    }

                    FoodDinSubCategoryName = allPostData.FoodDinSubCategoryName;
                    FoodDinFoodTitle = allPostData.FoodDinFoodTitle;
                    // The currency symbol is put directly in front of the price with no space, so
                    // a symbol "$" and a price "4.50" give "$4.50".
                    FoodDinPrice = CoreAppData.CurrencySymbol + allPostData.FoodDinFoodPrice;
                    CommentsCount = allPostData.FoodDinComments.ToString();
                    FoodImage = allPostData.FoodDinImage;
                    FoodDinCategory = allPostData.FoodCategory;
                    FoodDinFoodDesc = allPostData.FoodDinFoodDiscription;

                    // Example: ingredients ["rice", "beans"] display as "rice,beans", with no
                    // space after the comma; an empty list shows the not-available text instead.
                    if (allPostData.FoodDinIngredients.Count == 0)
                    {
                        FoodDinFoodIngredients = AppResources.NotAvailableText;
                    }
                    else
                    {
                        FoodDinFoodIngredients = string.Join(",", allPostData.FoodDinIngredients);
                    }

                    var _ListOfFoodNutrition = allPostData.FoodDinNutrition;
                    List<string> _StringList = new List<string>();

                    // Collects only the FoodDinFoodTitle of each nutrition entry, in list order,
                    // and then joins them the same way as the ingredients.
                    for (int i = 0; i < _ListOfFoodNutrition.Count; i++)
                    {
                        var list = _ListOfFoodNutrition[i];
                        _StringList.Add(list.FoodDinFoodTitle);
                    }

                    if (_StringList.Count == 0)
                    {
                        FoodDinFoodNutrition = AppResources.NotAvailableText;
                    }
                    else
                    {
                        FoodDinFoodNutrition = string.Join(",", _StringList);
                    }
                }


            }
            catch (Exception e)
            {
                // Any exception is logged. Properties set before the failure keep their new
                // values, and the rest keep their old ones.
                AnalyticsSingleton.GetInstance.Analyze(e);
            }

        }
        #endregion
        /// <summary>
        /// Handles the single tap action on image
        /// </summary>
        /// <returns></returns>
        private async System.Threading.Tasks.Task ImageSelectedAction(object allPostData)
        {
            try
            {
                // Gates the commands during the push, and the finally restores CanNavigate whether
                // or not navigation succeeds.
                CanNavigate = false;

                NavigationParameters navigationParams = new NavigationParameters();

                // The command parameter's ToString() becomes the popup's "ImageUrl"; a null
                // parameter throws into the catch.
                navigationParams.Add("ImageUrl", allPostData.ToString());

                await NavigationService.NavigateAsync(NavigationData.ImagePopupPage, navigationParams);
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                CanNavigate = true;
            }

        }
    }
}
