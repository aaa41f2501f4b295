/*
 * Code-behind for a Xamarin.Forms page that resets its view model's IsNavigated flag each time it
 * appears and hands the hardware back button to the view model.
 */
using jalvoVan.Core.CustomException;
using jalvoVan.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Views
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinedGroups : ContentPage
    {
        public JoinedGroups()
        {
            InitializeComponent();
        }
       
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                var context = this.BindingContext as JoinedGroupsViewModel;
                // Any exception here, including a null context from a non-matching BindingContext,
                // goes to analytics rather than stopping the page.
                context.IsNavigated = false;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            var context = this.BindingContext as JoinedGroupsViewModel;
            context.GoBackMethod();
            // Returning true keeps the default back navigation from running, so GoBackMethod alone
            // decides what happens.
            return true;
        }
    }
}
