/*
 * Shows a popup list of bulletin categories, marks the one whose ID matches the given ID as
 * selected, and reports the tapped category to subscribers. Tapping an item slides the floating
 * panel down, removes the popup through the shared app data, then broadcasts the item under
 * "SelectPostCategory". The back button slides and removes the popup without broadcasting, and a
 * background tap removes it without sliding. CoreAppData.RgPluginWait is true while the popup is
 * shown. Errors go to the analytics singleton.
 */
using jalvoVan.Bulletin.Models;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategorySelectionPopUp : PopupPage
    {
        #region - Constructor -

        public CategorySelectionPopUp(List<BulletinCategories> bulletinCategories, int categoryID)
        {
            InitializeComponent();

            LoadCategoriesToList(bulletinCategories, categoryID);
        }

        #endregion - Constructor -

        #region - Set Up Methods -

        private void LoadCategoriesToList(List<BulletinCategories> categories, int ID)
        {
            foreach (BulletinCategories category in categories)
            {
                // Each flag is reassigned, so a flag left from an earlier opening is cleared; if
                // no ID matches, nothing is selected.
                category.IsSelected = category.CategoryId == ID;
            }
            //Set Bulletin Categories in the list
            this.categoriesList.ItemsSource = categories;
        }

        #endregion - Set Up Methods -

        #region - Private Method -

        private async Task StackAnimation()
        {
            // Moves the panel 275 units below its current offset over 150 ms.
            await this.floatingContent.TranslateTo(this.floatingContent.TranslationX, this.floatingContent.TranslationY + 275, 150, Easing.SinOut);
        }

        #endregion - Private Method -

        #region - Override -

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the default back handling, so this call is what removes the
            // popup.
            _ = CloseOnBackAsync();
            return true;
        }

        private async Task CloseOnBackAsync()
        {
            try
            {
                await StackAnimation();
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        #endregion - Override -

        #region - Event -

        private async void CategoriesList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // If the item is not a BulletinCategories, the cast gives null and null is
                // broadcast.
                BulletinCategories dataItem = e.Item as BulletinCategories;

                await StackAnimation();

                await CoreAppData.GetInstance.RemovePopupPageMethod(false);

                // The message is sent only after the popup has been removed.
                MessagingCenter.Send(this, "SelectPostCategory", dataItem);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CoreAppData.RgPluginWait = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.categoriesList.ItemsSource = null;
            CoreAppData.RgPluginWait = false;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        #endregion - Event -
    }
}
