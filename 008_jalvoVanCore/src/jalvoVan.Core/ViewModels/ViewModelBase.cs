/*
 * Common base for the app's view models. It holds the navigation service, title and busy state,
 * and gives Prism's navigation and destroy hooks empty defaults. IsBusy also drives a global
 * activity indicator through CoreAppData. On navigation to a page, OnNavigatedTo hands the current
 * navigation service to CoreAppData and sets the shared floating action button's visibility from
 * the view model's type name. Derived classes that override it must call the base to keep this
 * behavior.
 */
using System;
using jalvoVan.Core.Resources;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;
using Prism.Services;

namespace jalvoVan.Core.ViewModels
{
    /// <summary>
    /// Parent Class is ViewModelBase This class is actually used for common in all the pages and views.
    /// ShowFabForVM - function shows the page based on display of pop up
    /// </summary>
    public class ViewModelBase : BindableBase, INavigationAware, INavigatedAware, INavigatingAware, IDestructible
    {
        #region - Private Declarations -
        INavigationService _navigationService;
        string _title;
        bool _isBusy;
        #endregion
        #region - Public Declarations -

        protected INavigationService NavigationService {
            get { return _navigationService; }
            private set
            {
                if (object.Equals(_navigationService, value))
                {
                    return;
                }

                _navigationService = value;
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _title, value);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value)
                {
                    return;
                }

                // The indicator calls run only on a real change, so setting the same value twice
                // does not show or hide it again.
                _isBusy = value; OnPropertyChanged();
                if (value)
                {
                    CoreAppData.ShowActivityIndicator();
                }
                else
                {
                    CoreAppData.HideActivityIndicator();
                }

            }
        }

        bool _isInfiniteLoad;
        public bool IsInfiniteLoad
        {
            get { return _isInfiniteLoad; }
            set
            {
                if (_isInfiniteLoad == value)
                {
                    return;
                }

                SetProperty(ref _isInfiniteLoad, value);
                RaisePropertyChanged();
            }
        }

        #endregion        
        #region - Constructor -
        /// <summary>
        /// Derived classes pass the navigation service here; the parameterless constructor leaves
        /// NavigationService null.
        /// </summary>
        public ViewModelBase(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        public ViewModelBase() { }
        #endregion

        #region - Interface Methods -
        public virtual void OnNavigatedFrom(NavigationParameters parameters) { }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
            string viewModelName = GetType().Name;
            // HamburgerMenuViewModel is skipped, so the menu neither replaces the navigation
            // service used by the floating button nor changes the button's visibility.
            if(viewModelName != "HamburgerMenuViewModel")
            {
                Console.WriteLine("We are in: " + viewModelName);
                CoreAppData.FabNavigationService = NavigationService;
                CoreAppData.GetInstance.ChangeUniversalFabVisibility(ShowFabForVM(viewModelName));
            }
        }

        /// <summary>
        /// Matches on the runtime class name, so renaming a view model silently changes whether it
        /// shows the button. Names not listed here show it. BuildingLocationViewModel shows it only
        /// once a building name is set.
        /// </summary>
        private bool ShowFabForVM(string vm)
        {
            switch (vm)
            {
                case "GroupChatViewModel":
                    return false;
                case "UserLoginViewModel":
                    return false;
                case "BookAppointmentViewModel":
                    return false;
                case "BuildingLocationViewModel":
                    return CoreAppData.BuildingName != string.Empty;
                case "FeedBackViewModel":
                    return false;
                default:
                    return true;
            }
        }

        public virtual void OnNavigatingTo(NavigationParameters parameters) { }
        #endregion

        #region - IDestructible implementation -
        public virtual void Destroy()
        {
        }
        #endregion
        #region - Generic Commands -

        /// <summary>
        /// Navigates with an absolute URI, which rebuilds the stack as HamburgerMenuPage, then
        /// NavigationPage, then HomePage instead of popping a single page. The returned task is not
        /// awaited.
        /// </summary>
        public void GoBackMethod()
        {
            NavigationService.NavigateAsync("jalvoVan:///HamburgerMenuPage/NavigationPage/HomePage");
        }
        #endregion
    }
}
