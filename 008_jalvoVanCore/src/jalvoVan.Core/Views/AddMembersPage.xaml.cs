/*
 * Code-behind for a page that lists registered members and has a search bar the user can open and
 * close. Tapping the search icon swaps the icon for the search bar and focuses it. Outside UWP it
 * also hides the navigation bar. Cancelling, or pressing back while the bar is open, restores the
 * bar and reloads the list from the start through the bound view model. Leaving the page sets a
 * flag on that view model.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.CustomRenderers;

namespace jalvoVan.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMembersPage : ContentPage
    {
        public AddMembersPage()
        {
            InitializeComponent();
            searchBarFrame.IsVisible = false;
            NavigationPage.SetHasNavigationBar(this, true);
            searchIcon.IsVisible = true;
        }

        void searchIcon_Clicked(object sender, EventArgs e)
        {
            // Search opens only while the view model's no-result indicator is off.
            if (!(BindingContext as AddMembersViewModel).NoResultVisible)
            {
                searchIcon.IsVisible = false;
                if (Device.RuntimePlatform == Device.UWP)
                {
                    NavigationPage.SetHasNavigationBar(this, true);

                }
                else
                {
                    NavigationPage.SetHasNavigationBar(this, false);
                }
                searchBarFrame.IsVisible = true;
                discovery.Focus();
            }
        }

        void cancelSearchBtn_Clicked(object sender, EventArgs e)
        {
            AddMembersViewModel obj = BindingContext as AddMembersViewModel;
            LoadAgain(obj);
        }

        protected override bool OnBackButtonPressed()
        {
            AddMembersViewModel cont = BindingContext as AddMembersViewModel;
            if (Device.RuntimePlatform == Device.UWP)
            {
                // On UWP the back press is never handled here, even with the search bar open.
                return false;
            }
            else if (searchBarFrame.IsVisible)
            {
                // Returning true consumes the back press, so only the search closes and the page
                // stays.
                LoadAgain(cont);
                return true;
            }
            else
            {
                return false;
            }
        }

        public void LoadAgain(AddMembersViewModel obj)
        {
            searchBarFrame.IsVisible = false;
            NavigationPage.SetHasNavigationBar(this, true);
            searchIcon.IsVisible = true;
            // Text, page index and collection are reset before fetching, so the reload starts at
            // page zero instead of appending to earlier search results.
            obj.SearchedText = string.Empty;
            obj.PageIndexUpcoming = 0;
            obj.RegisteredMembersCollection.Clear();
            obj.GetRegisteredMembers();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            AddMembersViewModel obj = BindingContext as AddMembersViewModel;
            // The null check covers a page whose BindingContext is not this view model.
            if (obj != null)
            {
                obj.DontRun = true;
            }
        }
    }
}
