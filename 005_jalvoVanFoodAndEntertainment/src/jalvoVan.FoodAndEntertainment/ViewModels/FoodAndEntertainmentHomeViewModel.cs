/*
 * Drives the food and dining home screen: a tab strip of vendor categories between a fixed Home
 * tab and a fixed Lunch Groups tab, per-vendor food lists, a lunch-time slider and restaurant
 * choice, and the user's eating groups. The constructor starts a background load that builds the
 * tabs and then the home lists. Selecting a tab goes through CategorySelectedAction, which picks
 * the home, vendor or lunch-group path by vendor id. Each path calls IFoodAndDiningServices, fills
 * observable collections and toggles visibility flags. Navigation commands share the CanNavigate
 * flag so a second tap is ignored while a page push is in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.ViewModels;
using jalvoVan.FoodAndEntertainment.Models;
using jalvoVan.FoodAndEntertainment.Popups;
using jalvoVan.FoodAndEntertainment.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using jalvoVan.Core.Resources;
using System.Globalization;

namespace jalvoVan.FoodAndEntertainment.ViewModels
{
	public class FoodAndEntertainmentHomeViewModel : ViewModelBase
	{
		readonly IFoodAndDiningServices _servicesListFoodandDining;
		/// <summary>
		/// Stays true until the first successful home data load, so the food preference popup is
		/// offered at most on that first load.
		/// </summary>
		bool isFirstTime;
		/// <summary>
		/// Vendor id of the last vendor tab opened; GetFoodAndDiningDataBasedOnCategory and
		/// GetCampusSubCategoryFoodsList build their request paths from it.
		/// </summary>
		private string SelectedCategoryID;
		private bool _IsFloatingOrderVisible;
		/// <summary>
		/// Restaurant choice and time already saved on the server for this user, or null if none
		/// was returned. ChoiceForDayAction sets it back to null once the user picks a different
		/// restaurant.
		/// </summary>
		private GetResturantChoiceDetails GetResturantChoiceDetailsData;
		private double _ChoosenLunchTime;
		private bool _IsDefaultVisible;
		private bool _AreGroupsVisible;
		/// <summary>
		/// Vendor ids returned by the category service. The fixed Home ("0") and Lunch Groups
		/// ("100") tabs are never added, which is how CategorySelectedAction tells vendor tabs
		/// apart from them.
		/// </summary>
		readonly HashSet<string> CategoryIDs;
		private bool _isNoData;
		private bool _canNavigate;
		private bool _isNoDataSSbCategory;
		private bool _isSpecialFoodListNotEmpty;
		private bool _isDairyCategoryNotEmpty;

		public bool IsNoData
		{
			get => _isNoData;
			set
			{
				_isNoData = value;
				RaisePropertyChanged("IsNoData");
			}
		}

		public bool IsNoDataSSbCategory
		{
			get => _isNoDataSSbCategory;
			set
			{
				_isNoDataSSbCategory = value;
				RaisePropertyChanged("IsNoDataSSbCategory");
			}
		}
		public bool CanNavigate
		{
			get { return _canNavigate; }
			set { _canNavigate = value; RaisePropertyChanged("CanNavigate"); }
		}
		public bool IsSpecialFoodListNotEmpty
		{
			get { return _isSpecialFoodListNotEmpty; }
			set { _isSpecialFoodListNotEmpty = value; RaisePropertyChanged("IsSpecialFoodListNotEmpty"); }
		}
		public bool IsDairyCategoryNotEmpty
		{
			get { return _isDairyCategoryNotEmpty; }
			set { _isDairyCategoryNotEmpty = value; RaisePropertyChanged("IsDairyCategoryNotEmpty"); }
		}

		private FDCategories currentTabVm;
		/// <summary>
		/// Selected tab bound from the view. The setter starts CategorySelectedAction without
		/// waiting for it, so SetSelection runs immediately while the data is still loading.
		/// </summary>
		public FDCategories CurrentTabVm
		{
			get => currentTabVm;
			set
			{
				SetProperty(ref currentTabVm, value);
				Task.WhenAll(CategorySelectedAction(currentTabVm));
				SetSelection();
			}
		}

		private bool _isSelected;
		public bool IsSelected
		{
			get => _isSelected;
			set
			{
				SetProperty(ref _isSelected, value);
			}
		}

		private string _restaurantLogo;
		public string RestaurantLogo
		{
			get => _restaurantLogo;
			set { SetProperty(ref _restaurantLogo, value); }
		}
		private string _foodItemTemplate;
		public string FoodItemTemplate
		{
			get => _foodItemTemplate;
			set { SetProperty(ref _foodItemTemplate, value); }
		}

		#region Popular Food
		public ICommand PopularFoodCommand { get; private set; }
		public ICommand SpecialFoodCommand { get; private set; }
		public ICommand ChoiceForDayCommand { get; private set; }
		public ICommand RestaurentChoiceCommand { get; private set; }
		public ICommand SubCategorySelectedCommand { get; private set; }
		public ICommand FoodOrderPageCommand { get; private set; }
		#endregion

		/// <summary>
		/// Text shown above the lunch-time slider; it is also sent as LunchTime when the restaurant
		/// choice is posted.
		/// </summary>
		private string sliderLabel;
		public string SliderLabel
		{
			get { return sliderLabel; }
			set { SetProperty(ref sliderLabel, value); }
		}
		private bool _ISGroupsScrollEnable;

		public bool ISGroupsScrollEnable
		{
			get { return _ISGroupsScrollEnable; }
			set { _ISGroupsScrollEnable = value; RaisePropertyChanged(nameof(ISGroupsScrollEnable)); }
		}


		private ObservableCollection<SpecialFoodData> specialFoodListCategory;

		public ObservableCollection<SpecialFoodData> SpecialFoodListCategory
		{
			get { return specialFoodListCategory; }
			set
			{
				specialFoodListCategory = value;
				RaisePropertyChanged("SpecialFoodListCategory");
			}
		}
		private ObservableCollection<SpecialFoodData> specialFoodListSubCategory;

		public ObservableCollection<SpecialFoodData> SpecialFoodListSubCategory
		{
			get { return specialFoodListSubCategory; }
			set
			{
				specialFoodListSubCategory = value;
				RaisePropertyChanged("SpecialFoodListSubCategory");
			}
		}

		private ObservableCollection<SubCategoryDetails> dairyProdutsListCategory;

		public ObservableCollection<SubCategoryDetails> DairyProdutsListCategory
		{
			get { return dairyProdutsListCategory; }
			set
			{
				if (dairyProdutsListCategory != value)
				{
					dairyProdutsListCategory = value;
					RaisePropertyChanged("DairyProdutsListCategory");
				}
			}
		}
		private string orderAlert;

		public string OrderAlert
		{
			get { return orderAlert; }
			set
			{
				orderAlert = value;
				RaisePropertyChanged("OrderAlert");
			}
		}
		bool isDisplayAlert;

		public bool IsDisplayAlert
		{
			get { return isDisplayAlert; }
			set
			{
				isDisplayAlert = value;

				RaisePropertyChanged("IsDisplayAlert");
			}
		}
		private bool isRestaurentChoiceVisible;

		public bool IsRestaurentChoiceVisible
		{
			get { return isRestaurentChoiceVisible; }
			set
			{
				isRestaurentChoiceVisible = value; RaisePropertyChanged("IsRestaurentChoiceVisible");
			}
		}
		private bool isHomePage;
		public bool IsHomePage
		{
			get { return isHomePage; }
			set
			{
				isHomePage = value; RaisePropertyChanged("IsHomePage");
			}
		}

		private bool _IsEatingGroupVisible;
		public bool IsEatingGroupVisible
		{
			get { return _IsEatingGroupVisible; }
			set
			{
				_IsEatingGroupVisible = value; RaisePropertyChanged("IsEatingGroupVisible");
			}
		}

		private bool isWebPage;
		public bool IsWebPage
		{
			get { return isWebPage; }
			set
			{
				isWebPage = value; RaisePropertyChanged("IsWebPage");
			}
		}
		private bool isFoodPreferencePage;

		public bool IsFoodPreferencePage
		{
			get { return isFoodPreferencePage; }
			set
			{
				isFoodPreferencePage = value;

				RaisePropertyChanged("IsFoodPreferencePage");
			}
		}

		private int popularListHeight;

		public int PopularListHeight
		{
			get { return popularListHeight; }
			set
			{
				popularListHeight = value;

				RaisePropertyChanged("PopularListHeight");
			}
		}

		private ObservableCollection<SpecialFoodData> specialFoodList;

		public ObservableCollection<SpecialFoodData> SpecialFoodList
		{
			get { return specialFoodList; }
			set
			{
				if (specialFoodList != value)
				{
					specialFoodList = value;
					RaisePropertyChanged("SpecialFoodList");
				}
			}
		}

		private ObservableCollection<SpecialFoodData> popularFoodDetailList;

		public ObservableCollection<SpecialFoodData> PopularFoodDetailList
		{
			get { return popularFoodDetailList; }
			set
			{
				if (popularFoodDetailList != value)
				{
					popularFoodDetailList = value;
					RaisePropertyChanged("PopularFoodDetailList");
				}
			}
		}

		private ObservableCollection<PopularFoodData> popularFoodsMainList;

		public ObservableCollection<PopularFoodData> PopularFoodsMainList
		{
			get { return popularFoodsMainList; }
			set
			{
				if (popularFoodsMainList != value)
				{
					popularFoodsMainList = value;
					RaisePropertyChanged("PopularFoodsMainList");
				}
			}
		}

		private List<string> dairyProdutsList;

		public List<string> DairyProdutsList
		{
			get { return dairyProdutsList; }
			set
			{
				if (dairyProdutsList != value)
				{
					dairyProdutsList = value;
				}
			}
		}

		/// <summary>
		/// Height of the restaurant-choice panel as a string: "0" hides it, "100" shows it
		/// collapsed and "360" shows it expanded.
		/// </summary>
		private string choiceForDayHeight;
		public string ChoiceForDayHeight
		{
			get { return choiceForDayHeight; }
			set
			{
				choiceForDayHeight = value;
				RaisePropertyChanged("ChoiceForDayHeight");
			}
		}
		private string arrivalText;
		public string ArrivalText
		{
			get { return arrivalText; }
			// Clears IsBusy as a side effect, so setting this text also hides the busy indicator.
			set
			{
				arrivalText = value;
				RaisePropertyChanged("ArrivalText");
				IsBusy = false;
			}
		}

		private string arrowImage;
		public string ArrowImage
		{
			get { return arrowImage; }
			set
			{
				arrowImage = value;
				RaisePropertyChanged("ArrowImage");
				IsBusy = false;
			}
		}

		private string restaurentChoiceText;
		public string RestaurentChoiceText
		{
			get { return restaurentChoiceText; }
			set
			{
				restaurentChoiceText = value; RaisePropertyChanged("RestaurentChoiceText");
			}
		}

		private string prefText;

		public string PrefText
		{
			get { return prefText; }
			set
			{
				prefText = value;

				RaisePropertyChanged("PrefText");
			}
		}


		private bool _isMenuVisible;
		public bool IsMenuVisible
		{
			get { return _isMenuVisible; }
			set
			{
				SetProperty(ref _isMenuVisible, value);
			}
		}
		private ObservableCollection<FDCategories> _categoriesPageList;
        public ObservableCollection<FDCategories> CategoriesPageList
        {
            get { return _categoriesPageList; }
            set { _categoriesPageList = value; RaisePropertyChanged(nameof(CategoriesPageList)); }
        }
        private ObservableCollection<FDCategories> _categoriessList;
        public ObservableCollection<FDCategories> CategoriessList
        {
            get { return _categoriessList; }
            set { _categoriessList = value; RaisePropertyChanged(nameof(CategoriessList)); }
        }
        public bool IsFloatingOrderVisible
		{
			get { return _IsFloatingOrderVisible; }
			set { _IsFloatingOrderVisible = value; RaisePropertyChanged("IsFloatingOrderVisible"); }
		}
		public double ChoosenLunchTime
		{
			get { return _ChoosenLunchTime; }
			set { _ChoosenLunchTime = value; RaisePropertyChanged("ChoosenLunchTime"); }
		}
		public bool IsDefaultVisible
		{
			get { return _IsDefaultVisible; }
			set { _IsDefaultVisible = value; RaisePropertyChanged("IsDefaultVisible"); }
		}
		public bool AreGroupsVisible
		{
			get { return _AreGroupsVisible; }
			set { _AreGroupsVisible = value; RaisePropertyChanged("AreGroupsVisible"); }
		}
		/// <summary>
		/// Restaurant the user last tapped in the choice list. RestaurentChoiceForDayAction takes
		/// the posted CategoryId from it, and ChoiceForDayAction clears its highlight when another
		/// restaurant is picked.
		/// </summary>
		private FDCategories _ProxyRestaurant;
		public ICommand CategorySelected { get; set; }
		public ICommand SliderValueChanged { get; set; }

		public FoodAndEntertainmentHomeViewModel(INavigationService navigationService, IFoodAndDiningServices servicesListFoodandDining) : base(navigationService)
		{
			// Category loading starts on a pool thread before the collections further down are
			// assigned, so the load runs alongside the rest of this setup.
			try
			{
				_servicesListFoodandDining = servicesListFoodandDining;
				ArrowImage = "arrowDown_icon.png";
				isFirstTime = true;
				IsHomePage = true;
				IsEatingGroupVisible = false;
				IsWebPage = false;
				IsMenuVisible = false;
				CanNavigate = true;
				// Prism DelegateCommands with ObservesCanExecute turn themselves off whenever
				// CanNavigate is false; the plain Xamarin Commands here have no such guard.
				CategorySelected = new Command<FDCategories>(async (x) => await CategorySelectedAction(x));
				ChoiceForDayHeight = "0";
				ChoiceForDayCommand = new Command<object>(ChoiceForDayAction);
				OnGroupSelectedCommand = new DelegateCommand<EatingGroupData>(async (x) => await OnGroupSelectedAction(x)).ObservesCanExecute(() => CanNavigate);
				SubCategorySelectedCommand = new Command<int>(async (x) => await SubCategorySelectedAction(x));
				PopularFoodCommand = new DelegateCommand<SpecialFoodData>(async (x) => await PopularFoodAction(x)).ObservesCanExecute(() => CanNavigate);
				SpecialFoodCommand = new DelegateCommand<SpecialFoodData>(async (x) => await SpecialFoodAction(x)).ObservesCanExecute(() => CanNavigate);
				RestaurentChoiceCommand = new Command<object>(async (x) => await RestaurentChoiceForDayAction(x));
				FoodOrderPageCommand = new Command<string>(async (x) => await FoodOrderPageAction(x));
				GoToMyGroupsCommand = new DelegateCommand(async () => await GoToMyGroupsAction()).ObservesCanExecute(() => CanNavigate);
				SliderValueChanged = new DelegateCommand<object>(SliderValueChangedAction);
				IsDefaultVisible = false;
				AreGroupsVisible = false;
				IsBusy = true;
				SliderLabel = AppResources.ElevenFortyFiveAM;
				IsNoData = false;
				IsSpecialFoodListNotEmpty = true;
				IsDairyCategoryNotEmpty = true;
				CategoryIDs = new HashSet<string>();
				// Assigned through the fields, so no change notification is raised; that is enough
				// because the view has not bound yet.
				prefText = AppResources.ChooseYourRestaurantBody;
				restaurentChoiceText = AppResources.ShareChoiceWithGroup;
				Task.Run(async () => await GetFoodandDiningCategories());
				EatingGroups = new ObservableCollection<EatingGroupData>();
				SpecialFoodListCategory = new ObservableCollection<SpecialFoodData>();
				DairyProdutsListCategory = new ObservableCollection<SubCategoryDetails>();
				SpecialFoodListSubCategory = new ObservableCollection<SpecialFoodData>();
				CategoriessList = new ObservableCollection<FDCategories>();
				CoreAppData.CanRun = true;
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
				IsBusy = false;
			}
			finally
			{
				// IsBusy ends up true even after a caught exception, so the busy indicator stays
				// on until one of the load methods clears it.
				IsBusy = true;
			}
		}

		/// <summary>
		/// The command parameter must be a StackLayout whose children include a Slider with ClassId
		/// "1" and a Frame with ClassId "2"; First throws if either is missing.
		/// </summary>
		private void SliderValueChangedAction(object sliderValue)
		{
			StackLayout layout = (StackLayout)sliderValue;
			Slider slider = layout.Children.First(x => x.ClassId == "1") as Slider;
			Frame frame = layout.Children.First(x => x.ClassId == "2") as Frame;
			// The slider value is read as minutes after 11:45 today. For example, a value of 30.4
			// rounds to 30 and gives 12:15.
			double minutes = Math.Round(slider.Value);
			ChoosenLunchTime = minutes;
			// The date is formatted as text and split on '-' to rebuild today's date at 11:45:00,
			// so the format must produce year, month and day separated by dashes.
			string[] dateParts = DateTime.Now.ToString(jalvoVan.Core.DateConstants.DateFormats.yyyymmddString).Split(new char[] { '-' });
			DateTime startTime = new DateTime(Convert.ToInt32(dateParts[0]), Convert.ToInt32(dateParts[1]), Convert.ToInt32(dateParts[2]), 11, 45, 0);
			DateTime chosenTime = startTime.AddMinutes(minutes);
			// Leading '0' characters are trimmed from the formatted time before it is shown.
			SliderLabel = chosenTime.ToString(jalvoVan.Core.DateConstants.DateFormats.TimeStringFormatWithSeconds).TrimStart(new char[] { '0' });
			// The frame slides in step with the thumb across the track width less 20. For example,
			// Value 30, Width 220 and Maximum 180 give 30 × 200 / 180 ≈ 33.3 units, animated over
			// 250 ms.
			frame.TranslateTo(slider.Value * ((slider.Width - 20d) / slider.Maximum), 0d, 250u, null);
		}

		/// <summary>
		/// Runs when a tab is selected. It first fills every list with shimmer placeholders, then
		/// re-colors all tabs, marking the tapped one "White" and the rest "Transparent" and
		/// "#80FFFFFF". The matching tab is loaded as a vendor tab when its id is in CategoryIDs,
		/// as the lunch groups view when its id is "100", and as the home view otherwise.
		/// </summary>
		async Task CategorySelectedAction(FDCategories obj)
		{

			try
			{
				LoadPlaceHolderdata();
				IsFoodPreferencePage = false;
				IsNoData = false;
				// Only a tab that still has the unselected color "#80FFFFFF" is acted on, so
				// tapping the tab that is already selected changes nothing.
				if (obj.SelectedTabColor == "#80FFFFFF")
				{
					IsMenuVisible = false;
					for (int i = 0; i < CategoriesPageList.Count; i++)
					{
						FDCategories vm = CategoriesPageList[i];
						// Tabs are matched by display name, not by object, so a new FDCategories
						// with the same name (as OnNavigatedTo passes) selects the real tab.
						if (obj.FoodDinSerCategory == vm.FoodDinSerCategory)
						{


							vm.SelectedColorr = "White";
							vm.SelectedTabColor = "White";

							if (CategoryIDs.Contains(vm.FoodDinSerVenderId))
							{
								SpecialFoodListCategory.Clear();
								DairyProdutsListCategory.Clear();
								SpecialFoodListSubCategory.Clear();
								await CategorySelectedOtherActions(vm);
								await GetFoodAndDiningRestDetails(vm.FoodDinSerVenderId);


							}
							else
							{
								if (vm.FoodDinSerVenderId == "100")
								{
									IsHomePage = false;
									IsWebPage = false;
									IsEatingGroupVisible = true;
									IsFloatingOrderVisible = false;
									vm.SelectedColorr = "White";
									vm.SelectedTabColor = "White";
									IsNoData = false;

									// The saved choice must be loaded first, because
									// GetRestaurantChoicesAsync reads
									// GetResturantChoiceDetailsData to highlight the saved
									// restaurant.
									await GetRestuarantChoicedateandtime();
									await GetRestaurantChoicesAsync();
									GetMyEatingGroups();

								}
								else
									await CategorySelectedHomeAction(vm);
							}
						}
						else
						{
							vm.SelectedColorr = "Transparent";
							vm.SelectedTabColor = "#80FFFFFF";
						}
					}
				}
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
				IsBusy = false;
			}

		}
		/// <summary>
		/// Switches the view to the home layout, clears the home and group lists and reloads the
		/// home data. Flags that control which layout is shown are set on the main thread.
		/// </summary>
		async Task CategorySelectedHomeAction(FDCategories data)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				IsWebPage = false;
				IsHomePage = true;
				IsEatingGroupVisible = false;
			});
			IsFloatingOrderVisible = FoodAndDiningAppData.IsOrderButtonVisible;
			data.SelectedColorr = "White";
			data.SelectedTabColor = "White";
			if (PopularFoodsMainList != null)
			{
				PopularFoodsMainList.Clear();
			}
			if (SpecialFoodList != null)
			{
				SpecialFoodList.Clear();
			}
			if (PopularFoodDetailList != null)
			{
				PopularFoodDetailList.Clear();
			}
			IsBusy = true;
			EatingGroups.Clear();

			await GetFoodAndDiningDataList();

		}
		/// <summary>
		/// Switches to the vendor layout and records the vendor id in SelectedCategoryID. The
		/// floating order button is only turned on here, never off.
		/// </summary>
		async Task CategorySelectedOtherActions(FDCategories data)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				IsHomePage = false;
				IsWebPage = true;
			});
			IsNoDataSSbCategory = false;

			data.SelectedColorr = "White";
			data.SelectedTabColor = "White";
			IsEatingGroupVisible = false;
			if (FoodAndDiningAppData.IsOrderButtonVisible)
			{
				IsFloatingOrderVisible = true;
			}
			EatingGroups.Clear();
			SelectedCategoryID = data.FoodDinSerVenderId;
		}
		/// <summary>
		/// Loads the user's saved restaurant choice. Its "HH:mm" time is converted into slider
		/// minutes after 11:45, and hours 1 and 2 are treated as 13 and 14. For example, "12:30"
		/// gives 15 + 30 = 45, "13:10" gives 75 + 10 = 85 and "11:50" gives 50 − 45 = 5. Hours
		/// outside these values leave ChoosenLunchTime unchanged.
		/// </summary>
		private async Task GetRestuarantChoicedateandtime()
		{
			try
			{
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
					IsBusy = true;
					GetResturantChoice result = await _servicesListFoodandDining.GetRestuarantChoiceDateAndTime("wwid=" + CoreAppData.UserID, "");
					if (result.GetResturantChoiceData.Code == HttpResponseCode.Instance.Success)
					{
						GetResturantChoiceDetailsData = result.GetResturantChoiceData;
						// Reads characters 0–1 as hours and 3–4 as minutes; a shorter string makes
						// Substring throw, and the catch below handles that.
						int hours = Convert.ToInt32(GetResturantChoiceDetailsData.Time.Substring(0, 2));
						int minutes = Convert.ToInt32(GetResturantChoiceDetailsData.Time.Substring(3, 2));
						if (hours == 11) ChoosenLunchTime = minutes - 45;
						else if (hours == 12) ChoosenLunchTime = 15 + minutes;
						else if (hours == 13 || hours == 1) ChoosenLunchTime = 75 + minutes;
						else if (hours == 14 || hours == 2) ChoosenLunchTime = 135 + minutes;

						SliderLabel = GetResturantChoiceDetailsData.Time;
					}
					else
					{
						GetResturantChoiceDetailsData = null;
					}
				}
				IsBusy = false;
			}
			catch (Exception ex)
			{
				IsBusy = false;
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
		}
		/// <summary>
		/// Builds the tab strip in the order Home (id "0", selected), then each vendor category,
		/// then Lunch Groups (id "100", unselected), and records vendor ids in CategoryIDs. It then
		/// loads the home lists. With no network only the connectivity alert is shown, but the home
		/// data load is still attempted.
		/// </summary>
		private async Task GetFoodandDiningCategories()
		{
			List<FDCategories> items = null;
			try
			{

				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
					IsBusy = true;
					var data = await _servicesListFoodandDining.GetCategoriesList(string.Empty, string.Empty);
					items = new List<FDCategories>(data.CategoriesList);

				}
				else
				{
					CoreAppData.GetInstance.NoConnectivityAlert();
				}



				if (items != null)
				{
					// The tab list is built in a queued main-thread call, so it may be filled
					// after GetFoodAndDiningDataList below has already started.
					Device.BeginInvokeOnMainThread(() =>
					{

						CategoriesPageList = new ObservableCollection<FDCategories>();
						CategoriesPageList.Add(new FDCategories() { FoodDinSerCategory = AppResources.HomeTitle, SelectedColorr = "White", SelectedTabColor = "White", FoodDinSerVenderId = "0" });
						foreach (FDCategories x in items)
						{
							CategoryIDs.Add(x.FoodDinSerVenderId);
							CategoriesPageList.Add(x);
						}




						CategoriesPageList.Add(new FDCategories() { FoodDinSerCategory = AppResources.LunchGroupsTitle, SelectedColorr = "Transparent", SelectedTabColor = "#80FFFFFF", FoodDinSerVenderId = "100" });
					});


				}
				await GetFoodAndDiningDataList();
				IsBusy = false;
			}
			catch (Exception ex)
			{
				IsBusy = false;
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
		}

		/// <summary>
		/// Fetches the category list again for the restaurant-choice picker. The category whose
		/// name matches the saved choice is highlighted and all others are shown unselected. Each
		/// entry gets its first letter as an initial, and an empty name makes Substring throw.
		/// </summary>
		async Task GetRestaurantChoicesAsync()
		{
			List<FDCategories> items = null;
            try
            {
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
					IsBusy = true;
					items = new List<FDCategories>((await _servicesListFoodandDining.GetCategoriesList(string.Empty, string.Empty)).CategoriesList);
				}
				if (items != null)
				{
					CategoriessList.Clear();
					foreach (FDCategories x in items)
					{
						if (GetResturantChoiceDetailsData != null && x.FoodDinSerCategory == GetResturantChoiceDetailsData.CategoryName)
						{
							x.SelectedTabColor = "#0071C5";
							x.SelectedTextColor = "White";
							x.SelectedColorr = "#6699FF";
						}
						else
						{
							x.SelectedColorr = "Transparent";
							x.SelectedTextColor = "#252525";
							x.SelectedTabColor = "#BBBBBB";
						}
						x.RestaurantNameInitial = x.FoodDinSerCategory.Substring(0, 1);
						CategoriessList.Add(x);
					}
					
				}
			}
			catch (Exception ex)
			{

				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Loads the home page data for the current user. On success it fills the lists, clears
		/// isFirstTime, updates the choice panel window and copies the order alert. When the server
		/// reports no data, the no-data view replaces the home layout.
		/// </summary>
		async Task GetFoodAndDiningDataList()
		{
			IsBusy = true;
			try
			{
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
					FoodAndDiningHomePageData preferenceList = await _servicesListFoodandDining.GetFoodAndDiningHomeListAsync("wwid=" + CoreAppData.UserID, "");
					if (preferenceList.HomePageDataAvailable)
					{
						await PreferenceListSuccess(preferenceList);
						isFirstTime = false;
						IsRetaurantChoiceVisible();
						IsDisplayAlert = preferenceList.IsDisplayAlert;
						OrderAlert = preferenceList.OrderAlert;
					}
					else
					{

						IsNoData = true;
						IsHomePage = false;
					}


				}
				else
				{
					CoreAppData.GetInstance.NoConnectivityAlert();
				}
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Fills the home lists from the response. A popular group is kept only if its first inner
		/// list has at least one item, and that list becomes the one shown. When no food
		/// preferences exist yet, the preference popup opens, but only on the first load.
		/// </summary>
		async Task PreferenceListSuccess(FoodAndDiningHomePageData preferenceList)
		{
			IsNoData = false;
			IsHomePage = true;
			IsFloatingOrderVisible = preferenceList.CanOrderFood;

			PopularFoodsMainList = new ObservableCollection<PopularFoodData>();
			PopularFoodDetailList = new ObservableCollection<SpecialFoodData>();
			SpecialFoodList = new ObservableCollection<SpecialFoodData>(preferenceList.SpecialFoodDataList);
			// An empty special list alone switches to the no-data view, even if popular items
			// follow.
			if (SpecialFoodList.Count == 0)
			{
				IsNoData = true;
				IsHomePage = false;
			}

			ObservableCollection<PopularFoodData> popList = new ObservableCollection<PopularFoodData>(preferenceList.PopularFoodList);

			for (int l = 0; l < popList.Count; l++)
			{
				PopularFoodData item = popList[l];
				if (item.PopularItemsList[0].Count >= 1)
				{
					item.PopularItemsListForUI = item.PopularItemsList[0];
					PopularFoodsMainList.Add(item);
				}
			}

			// One row of 185 units per kept popular group plus 16 of padding. For example, 3
			// groups give 185 × 3 + 16 = 571.
			PopularListHeight = 185 * PopularFoodsMainList.Count + 16;
			if (preferenceList.FoodPrefExists)
			{
				IsFoodPreferencePage = false;
			}
			else
			{
				if (isFirstTime)
				{
					// On UWP the popup is pushed through a main-thread call that is not awaited;
					// on other platforms the push is awaited in place.
					if (Device.RuntimePlatform == "UWP")
					{
						Device.BeginInvokeOnMainThread(async () =>
							await SetPreferencesAsync()
						);
					}
					else
					{
						await SetPreferencesAsync();
					}
				}
			}
		}
		public async Task SetPreferencesAsync()
		{
			SetFoodPreferencePopup setfoodpopup = new SetFoodPreferencePopup(this.NavigationService);
			await PopupNavigation.Instance.PushAsync(setfoodpopup, true);
		}

		/// <summary>
		/// Shows the restaurant-choice panel only between 07:00 and 14:00 local time, with both
		/// ends excluded, so exactly 14:00 hides it. When CoreAppData.IsIsraelWeekend is set, the
		/// panel state is left as it was.
		/// </summary>
		private void IsRetaurantChoiceVisible()
		{

			if (!CoreAppData.IsIsraelWeekend)
			{
				DateTime compareto;
				DateTime comparefrom;
				if (DateTime.TryParseExact("14:00:00", "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out compareto) &&
				DateTime.TryParseExact("07:00:00", "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out comparefrom))
				{
					if (DateTime.Now.TimeOfDay < compareto.TimeOfDay && DateTime.Now.TimeOfDay > comparefrom.TimeOfDay)
					{
						IsRestaurentChoiceVisible = true; ChoiceForDayHeight = "100";
					}
					else
					{

						IsRestaurentChoiceVisible = false; ChoiceForDayHeight = "0";
					}
				}
			}
		}
		/// <summary>
		/// Loads the lists for the vendor in SelectedCategoryID. An empty Message means success. If
		/// both lists are empty, only the no-sub-category flag is set. Otherwise the first
		/// sub-category is highlighted and its foods are loaded.
		/// </summary>
		public async Task GetFoodAndDiningDataBasedOnCategory()
		{
			IsBusy = true;
			try
			{
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
					FoodBasedOnCategoryList result = await _servicesListFoodandDining.GetFoodBasedonCategoryListAsync("categoryVendorId=" + SelectedCategoryID, "");

					if (result.Message == null || result.Message == string.Empty)
					{
						IsNoData = false;
						IsWebPage = true;
						IsSpecialFoodListNotEmpty = result.SpecialFoodDataList.Count > 0;
						IsDairyCategoryNotEmpty = result.SubCategoryList.Count > 0;
						SpecialFoodListCategory = new ObservableCollection<SpecialFoodData>(result.SpecialFoodDataList);
						DairyProdutsListCategory = new ObservableCollection<SubCategoryDetails>(result.SubCategoryList);
						// Returning here skips the sub-category food request; the finally block
						// still clears IsBusy.
						if (SpecialFoodListCategory.Count == 0 && DairyProdutsListCategory.Count == 0)
						{
							IsNoDataSSbCategory = true;
							return;
						}

						string subCategory = string.Empty;

						// Only index 0 gets the selected colors, so the first sub-category is the
						// default one and its id is the one loaded below.
						for (int i = 0; i < DairyProdutsListCategory.Count; i++)
						{

							SubCategoryDetails item = DairyProdutsListCategory[i];
							if (i == 0)
							{
								subCategory = item.FoodDinSubCategoryID.ToString();
								item.BtnBGColor = Color.FromHex("6699FF");
								item.BtnTextColor = Color.White;
								item.BtnBorderColor = Color.FromHex("0071C5");
							}
							else
							{
								item.BtnBGColor = Color.White;
								item.BtnTextColor = Color.FromHex("252525");
								item.BtnBorderColor = Color.FromHex("BBBBBB");
							}
						}
						await GetCampusSubCategoryFoodsList(subCategory);



					}
					else
					{
						// Only a message equal to the no-data text, ignoring case, switches to the
						// no-data view; any other message leaves the flags unchanged.
						if (result.Message.ToLower() == AppResources.NoDataAvailable.ToLower())
						{
							IsNoData = true;
							IsWebPage = false;
						}
					}
				}
				else
				{
					CoreAppData.GetInstance.NoConnectivityAlert();
					IsBusy = false;
				}
			}
			catch (Exception ex)
			{
				IsBusy = false;
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
			finally
			{
				IsBusy = false;
			}
		}
		/// <summary>
		/// Loads logo and food item template for a vendor tab. Success requires the response
		/// message to equal the success text, and only the first Data entry is read, so an empty
		/// Data list throws and is logged.
		/// </summary>
		public async Task GetFoodAndDiningRestDetails(string vendorId)
		{
			IsBusy = true;
			IsNoDataSSbCategory = false;
			try
			{
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{

					FoodAndDiningMainPageModel result = await _servicesListFoodandDining.GetRestaurantDetails(vendorId);

					if (result != null && result.Response.Message == AppResources.Success)
					{
						IsNoData = false;
						IsWebPage = true;
						IsEatingGroupVisible = false;
						RestaurantLogo = result.Response.Data[0].RestaurantLogo;
						FoodItemTemplate = result.Response.Data[0].FoodItemTemplate;
					}
					else
					{

						IsNoData = true;
						IsWebPage = false;

					}
				}
				else
				{
					CoreAppData.GetInstance.NoConnectivityAlert();
				}
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
			finally
			{
				IsBusy = false;
			}
		}
		/// <summary>
		/// Highlights only the sub-category button whose id equals fid, resets the others to the
		/// unselected colors, and reloads the food list for that id.
		/// </summary>
		public async Task SubCategorySelectedAction(int fid)
			{

			for (int i = 0; i < DairyProdutsListCategory.Count; i++)
			{

				SubCategoryDetails item = DairyProdutsListCategory[i];
				if (item.FoodDinSubCategoryID == fid)
				{

					item.BtnBGColor = Color.FromHex("6699FF");
					item.BtnTextColor = Color.White;
					item.BtnBorderColor = Color.FromHex("0071C5");
				}
				else
				{
					item.BtnBGColor = Color.White;
					item.BtnTextColor = Color.FromHex("252525");
					item.BtnBorderColor = Color.FromHex("BBBBBB");
				}
			}
			await GetCampusSubCategoryFoodsList(fid.ToString());

		}

		/// <summary>
		/// Requests foods for one sub-category of the current vendor using the path "vendor/sub".
		/// For example, SelectedCategoryID "12" and subCategoryID "3" give "12/3". An empty result
		/// sets the no-data flag for the sub-category area.
		/// </summary>
		public async Task GetCampusSubCategoryFoodsList(string subCategoryID)
		{
			IsBusy = true;
			try
			{
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{

					SubCategoryFoodList result = await _servicesListFoodandDining.GetCampusSubCategoryFoodsListAsync(SelectedCategoryID + "/" + subCategoryID, "");
					SpecialFoodListSubCategory = new ObservableCollection<SpecialFoodData>(result.SpecialFoodDataList);
					IsNoDataSSbCategory = false;
					if (SpecialFoodListSubCategory.Count == 0)
					{
						IsNoDataSSbCategory = true;

					}

				}
				else
				{
					CoreAppData.GetInstance.NoConnectivityAlert();
					IsBusy = false;
				}
			}
			catch (Exception ex)
			{
				IsBusy = false;
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
			finally
			{
				IsBusy = false;
			}
		}
		#region Private Methods

		/// <summary>
		/// Navigation actions clear CanNavigate first, which disables the commands built with
		/// ObservesCanExecute, and set it back in finally whether or not navigation succeeded.
		/// </summary>
		async Task PopularFoodAction(SpecialFoodData sender)
		{
			try
			{
				CanNavigate = false;
				NavigationParameters navigationParam = new NavigationParameters {
					{ "SelectedPopularFoodData", sender }
				};
				await NavigationService.NavigateAsync(NavigationData.FoodAndDiningDetailPage, navigationParam);
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
			finally
			{
				CanNavigate = true;
			}
		}
		async Task SpecialFoodAction(SpecialFoodData sender)
		{
			try
			{
				CanNavigate = false;
				NavigationParameters navigationParam = new NavigationParameters {
					{ "SelectedSpecialFoodData", sender }
				};
				await NavigationService.NavigateAsync(NavigationData.FoodAndDiningDetailPage, navigationParam);
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
			finally
			{
				CanNavigate = true;
			}
		}

		/// <summary>
		/// Two-step button: the first tap expands the panel to 360 and sets the button's ClassId to
		/// "1". The next tap posts the chosen restaurant and slider time. CoreAppData.CanRun blocks
		/// a second run while one is in progress. The group list is refreshed afterwards in every
		/// case.
		/// </summary>
		async Task RestaurentChoiceForDayAction(object sender)
		{
			if (!CoreAppData.CanRun)
			{
				return;
			}
			try
			{
				CoreAppData.CanRun = false;
				IsBusy = true;
				Button button = (Button)sender;
				if (button.ClassId == "1")
				{
					ChoiceForDayHeight = "100";
					// Only the part of the vendor id before the first '_' is sent as CategoryId.
					// This needs a restaurant to have been picked through ChoiceForDayAction; if
					// none was, the exception is caught and the failure toast is shown.
					string[] categoryIdArray = _ProxyRestaurant.FoodDinSerVenderId.Split(new char[] { '_' });

					SetResturantChoice payload = new SetResturantChoice()
					{
						LunchTime = SliderLabel,
						CategoryId = categoryIdArray[0],
						Wwid = CoreAppData.UserID,
						Message = string.Empty
					};
					RestaurentChoiceForDayResponse(await _servicesListFoodandDining.PostSetResturantChoiceandTime(payload));
				}
				else
				{
					ChoiceForDayHeight = "360";
					button.ClassId = "1";
				}
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
				CoreAppData.GetInstance.InvokeToast(AppResources.CouldntSetRestaurantChoice);
			}
			finally
			{
				GetMyEatingGroups();
				CoreAppData.CanRun = true;
			}
		}

		void RestaurentChoiceForDayResponse(SetResturantChoice result)
		{
			// Only code 200 counts as success; any other code shows the failure toast and leaves
			// the button text as it is.
			if (result.Response.Code == 200)
			{
				CoreAppData.GetInstance.InvokeToast(AppResources.YouHaveSetRestaurantChoice);
				RestaurentChoiceText = AppResources.TapToChangeRestaurant;
			}
			else
			{
				CoreAppData.GetInstance.InvokeToast(AppResources.CouldntSetRestaurantChoice);
			}
		}

		/// <summary>
		/// Moves the highlight to the tapped restaurant. The server-saved choice is un-highlighted
		/// the first time and then forgotten, and the previous pick is un-highlighted. The panel
		/// then expands with an arrival message naming the new pick, which is remembered for
		/// posting.
		/// </summary>
		void ChoiceForDayAction(object sender)
		{
			try
			{
				FDCategories vm = sender as FDCategories;
				if (GetResturantChoiceDetailsData != null)
				{
					foreach (FDCategories item in CategoriessList)
					{
						if (GetResturantChoiceDetailsData.CategoryName == item.FoodDinSerCategory)
						{
							item.SelectedColorr = "Transparent";
							item.SelectedTextColor = "#252525";
							item.SelectedTabColor = "#BBBBBB";
							GetResturantChoiceDetailsData = null;
							break;
						}
					}
				}
				if (_ProxyRestaurant != null)
				{
					_ProxyRestaurant.SelectedColorr = "Transparent";
					_ProxyRestaurant.SelectedTextColor = "#252525";
					_ProxyRestaurant.SelectedTabColor = "#BBBBBB";
				}
				vm.SelectedColorr = "#6699FF";
                vm.SelectedTextColor = "White";
                vm.SelectedTabColor = "#0071C5";
				ChoiceForDayHeight = "360";
				ArrowImage = "uparrow_Icon.png";
				
				ArrivalText = AppResources.WhenYouArriveText + vm.FoodDinSerCategory + " " + AppResources.RestaurantLowerCase;
				_ProxyRestaurant = vm;
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
		}

		async Task FoodOrderPageAction(string str)
		{
			try
			{
				CanNavigate = false;
				NavigationParameters navigationParam = new NavigationParameters {
					{ "OrderCategory", str }
				};
				await NavigationService.NavigateAsync(NavigationData.WebDataPage, navigationParam);
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
			finally
			{
				CanNavigate = true;
			}
		}
		#endregion

		#region NEW STUFF
		public ObservableCollection<EatingGroupData> EatingGroups { get; set; }

		#region Commands

		public DelegateCommand<EatingGroupData> OnGroupSelectedCommand { get; set; }

		public ICommand GoToMyGroupsCommand
		{
			get;
			private set;
		}
		#endregion
		/// <summary>
		/// CanNavigate is not set back here; OnNavigatedTo sets it to true when this page is shown
		/// again.
		/// </summary>
		async Task OnGroupSelectedAction(EatingGroupData data)
		{
			try
			{
				CanNavigate = false;



				NavigationParameters navparams = new NavigationParameters
					{
						{ "Group_Name", data.GroupName },
						{ "Group_ID", data.GroupId },
						{ "Group_Admin", data.GroupAdmin },
						{ "Members", data.MemberList },
						{ "IsRestaurant", true }
					};

				await NavigationService.NavigateAsync(NavigationData.GroupChatPage, navparams);
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
		}

		/// <summary>
		/// Runs on the main thread and replaces EatingGroups with freshly built entries. An empty
		/// result shows the default view instead of the group list. With no network it does
		/// nothing, and a failure response leaves the current list in place.
		/// </summary>
		void GetMyEatingGroups()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
					IsBusy = true;
					try
					{
						EatingGroupListResponse result = await _servicesListFoodandDining.GetEatingGroups();
						if (result.Response.Code == HttpResponseCode.Instance.Success)
						{
							EatingGroups.Clear();

							ObservableCollection<EatingGroupData> Grouplist = new ObservableCollection<EatingGroupData>(result.Response.Data);


							if (Grouplist.Count == 0)
							{
								IsBusy = false;
								IsDefaultVisible = true;
								AreGroupsVisible = false;
								return;
							}
							IsDefaultVisible = false;
							AreGroupsVisible = true;
							EatingGroupsList(Grouplist);
							IsBusy = false;

						}
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex.Message);
						AnalyticsSingleton.GetInstance.Analyze(ex);

					}
					finally
					{
						IsBusy = false;
					}
				}
			});
		}
		/// <summary>
		/// Builds one display entry per group, with one count per restaurant category in
		/// RestaurantChoiceCounts. For example, with categories A and B and members who chose A, A
		/// and B, the counts are 2 and 1. Choices are trimmed, and names that are not categories
		/// are ignored.
		/// </summary>
		void EatingGroupsList(ObservableCollection<EatingGroupData> data)
		{

			// Group scrolling is turned on when there are more than three categories; the same
			// test sets IsScrollEnable on each entry.
			ISGroupsScrollEnable = GetAvailableCategoriesAsDictionary().Count > 3;
			foreach (EatingGroupData item in data)
			{
				Dictionary<string, int> choicesDict = GetAvailableCategoriesAsDictionary();
				int DairyCount = 0;
				int MeatCount = 0;
				int ConceptCount = 0;
				string image = "blank_group.png";
				List<EatingGroupMember> memberList = new List<EatingGroupMember>(item.MemberList);
				foreach (EatingGroupMember eatingGroupMember in memberList)
				{
					string foodType = eatingGroupMember.RestaurantChoice.Trim();
					if (choicesDict.ContainsKey(foodType))
						choicesDict[foodType]++;
				}
				ObservableCollection<int> publicCounts = new ObservableCollection<int>();
				foreach (KeyValuePair<string, int> keyValuePair in choicesDict)
				{
					publicCounts.Add(keyValuePair.Value);
				}
				// An empty GroupImage keeps the "blank_group.png" default.
				if (item.GroupImage != string.Empty) { image = item.GroupImage; }
				bool IsScrollEnable = false;
				if (publicCounts.Count > 3)
				{
					IsScrollEnable = true;
				}
				EatingGroupData data1 = new EatingGroupData()
				{
					GroupAdmin = item.GroupAdmin,
					GroupId = item.GroupId,
					GroupImage = image,
					GroupName = item.GroupName,
					GroupNameWithCount = "(" + item.MemberList.Count.ToString() + ")",
					MemberList = item.MemberList,
					DairyCount = DairyCount,
					MeatCount = MeatCount,
					ConceptCount = ConceptCount,
					RestaurantChoiceCounts = publicCounts,
					IsScrollEnable = IsScrollEnable
				};
				EatingGroups.Add(data1);
			}
		}

		/// <summary>
		/// Maps each category name in CategoriessList to 0 as a fresh tally. A duplicate name makes
		/// Dictionary.Add throw ArgumentException.
		/// </summary>
		Dictionary<string, int> GetAvailableCategoriesAsDictionary()
		{
			Dictionary<string, int> returnData = new Dictionary<string, int>();
			foreach (FDCategories item in CategoriessList)
			{
				returnData.Add(item.FoodDinSerCategory, 0);
			}
			return returnData;
		}
		async Task GoToMyGroupsAction()
		{
			try
			{
				CanNavigate = false;
				NavigationParameters navigationParam = new NavigationParameters {
						{"fromFoodAndDining", true }
					};
				await NavigationService.NavigateAsync(NavigationData.DashboardPagePath, navigationParam);
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
			finally
			{
				CanNavigate = true;
			}
		}
		/// <summary>
		/// Keeps exactly one tab marked as selected, the current one. CategoriesPageList must
		/// already be built, because ForEach is called on it.
		/// </summary>
		void SetSelection()
		{
			CategoriesPageList.ForEach(vm => vm.IsSelected = false);

			CurrentTabVm.IsSelected = true;
		}

		#endregion
		/// <summary>
		/// Refreshes the groups when CoreAppData.RunDashFromBehind is set and then clears the flag.
		/// A "LunchGroups" parameter opens the Lunch Groups tab. The fresh category passed in
		/// carries the unselected color, so it gets past the check in CategorySelectedAction and
		/// matches the real tab by name. CanNavigate is restored here.
		/// </summary>
		public override void OnNavigatedTo(NavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			if (CoreAppData.RunDashFromBehind)
			{
				Task.Run(() =>
				{
					GetMyEatingGroups();
				});
				CoreAppData.RunDashFromBehind = false;

			}
			if (parameters.ContainsKey("LunchGroups"))
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					await CategorySelectedAction(new FDCategories() { FoodDinSerCategory = AppResources.LunchGroupsTitle, FoodDinSerVenderId = "100", SelectedColorr = "Transparent", SelectedTabColor = "#80FFFFFF" });
				});
			}
			CanNavigate = true;
		}
		/// <summary>
		/// Fills every list with shimmer placeholders while real data loads: four popular rows
		/// sharing one instance, four blank sub-category buttons, four sub-category items, and one
		/// item each in the special lists.
		/// </summary>
		private void LoadPlaceHolderdata()
		{
			string text = "xxxxxxxxxxxxx";
			IsSpecialFoodListNotEmpty = true;
			SpecialFoodList = new ObservableCollection<SpecialFoodData>();
			PopularFoodsMainList = new ObservableCollection<PopularFoodData>();
			SpecialFoodListCategory = new ObservableCollection<SpecialFoodData>();
			DairyProdutsListCategory = new ObservableCollection<SubCategoryDetails>();
			SpecialFoodListSubCategory = new ObservableCollection<SpecialFoodData>();
			SpecialFoodData item = new SpecialFoodData()
			{
				FoodDinFoodImageUrl = "image_placeholder.png",
				FoodDinFoodTitle = text,
				ShowShimmer = true
			};
			PopularFoodData popularFoodData = new PopularFoodData()
			{
				CategoryName = text,
				PopularItemsListForUI = new List<SpecialFoodData>() { item },
				ShowShimmer = true
			};
			for (int i = 0; i < 4; i++)
			{
				SubCategoryDetails item3 = new SubCategoryDetails()
				{
					FoodDinSubCategory = "",
					ShowShimmer = true
				};
				PopularFoodsMainList.Add(popularFoodData);
				DairyProdutsListCategory.Add(item3);
				SpecialFoodListSubCategory.Add(item);
			}
			SpecialFoodList.Add(item);
			SpecialFoodListCategory.Add(item);
		}
	}
}
