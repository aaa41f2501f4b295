/*
 * Shows a floating feedback button on the master-detail menu page and opens the feedback page when
 * it is tapped. The button is created when the page appears. It is hidden while the menu drawer is
 * open, while the feedback page is showing or during logout. While a navigation is running, the
 * click handler is unhooked so that taps cannot start a second one.
 */
using jalvoVan.Core;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomException;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
    public partial class HamburgerMenuPage : MasterDetailPage
    {
        /// <summary>
        /// The button is visible only when the drawer is closed, and never while the feedback page
        /// is showing or logout is in progress. Opening the drawer also clears the widget and
        /// featured-card flags.
        /// </summary>
        private void HamburgerMenuPage_IsPresentedChanged(object sender, EventArgs e)
        {
            if (SmartAppData.InFeedbackPage || SmartAppData.IsLogout)
            {
                CoreAppData.GetInstance.ChangeUniversalFabVisibility(false);
            }
            else
            {
                CoreAppData.GetInstance.ChangeUniversalFabVisibility(!((HamburgerMenuPage)sender).IsPresented);
            }
            if (((HamburgerMenuPage)sender).IsPresented)
            {
                SmartAppData.IsWidgets = false;
                SmartAppData.IsFeaturedCards = false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The logout flag is cleared each time the page appears, so later drawer changes can
            // show the button again.
            SmartAppData.IsLogout = false;
            InitFab();
        }

        public void InitFab()
        {
            try
            {
                // The button is built only when none exists, so each later OnAppearing does not
                // add another button or click handler.
                if (CoaFloatingactionbutton.Current.MainButtonView == null)
                {
                    ActionButtonView btn = new ActionButtonView()
                    {
                        BackgroundColor = Color.FromHex("#042352"),
                        SelectedColor = Color.Black,
                        HeightRequest = Device.RuntimePlatform == "Android" ? 65 : 60,
                        Icon = "nd_feedback_w.png"
                    };
                    btn.Margin = new Thickness(20, 10, Device.RuntimePlatform == "Android" ? 48 : 20, Device.RuntimePlatform == "Android" ? 50 : -40);
                    btn.ClickActionButton += Btn_ClickActionButton;
                    CoaFloatingactionbutton.Current.MainButtonView = btn;
                    CoaFloatingactionbutton.Current.ActionOrientation = StackActionOrientation.Left;
                    CoreAppData.GetInstance.ChangeUniversalFabVisibility(true);
                }
            }
            catch (Exception ex)
            {
                // The error is reported and not rethrown, so a failed setup leaves no button.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        private async void Btn_ClickActionButton(object sender, EventArgs e)
        {
            // The handler is detached before the await, so taps during navigation and the 500 ms
            // delay are ignored.
            CoaFloatingactionbutton.Current.MainButtonView.ClickActionButton -= Btn_ClickActionButton;
            CoreAppData.IsHamburgerFeedbackClicked = false;
            if (CoreAppData.FabNavigationService != null)
            {
                Console.WriteLine("Instance: " + CoreAppData.FabNavigationService.GetNavigationUriPath());
                await CoreAppData.FabNavigationService.NavigateAsync($"Feedback");
                await Task.Delay(500);
                CoaFloatingactionbutton.Current.MainButtonView.ClickActionButton += Btn_ClickActionButton;
            }
        }
    }
}
