/*
 * Shows a confirmation popup for turning off either the lunch reminder or the restaurant
 * preference reminder. The constructor picks the body text from the reminder type. The click
 * handler broadcasts a disable message through MessagingCenter only when the confirm button is
 * pressed, then closes the popup.
 */
using System;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.FoodAndEntertainment.Models;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Popups
{
    public partial class DisableReminderPopUp : PopupPage
    {
        ReminderType _reminderType;

        public DisableReminderPopUp(ReminderType reminderType)
        {
            InitializeComponent();

            _reminderType = reminderType;

            // Any type other than LunchReminder gets the preference reminder text.
            if(_reminderType == ReminderType.LunchReminder)
            {
                deleteBodyLabel.Text = Core.Resources.AppResources.DisableLunchReminderBody;
            }
            else
            {
                deleteBodyLabel.Text = Core.Resources.AppResources.DisablePreferenceReminderBody;
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A ClassId of "1" marks the confirming button; any other button just dismisses
                // the popup.
                if ((sender as Button).ClassId == "1")
                {
                    if (_reminderType == ReminderType.LunchReminder)
                    {
                        MessagingCenter.Send(this, "DisableLunchReminder");
                    }
                    else
                    {
                        MessagingCenter.Send(this, "DisableRestaurantPreferenceReminder");
                    }
                }
                // Runs for every button, so the popup closes whether or not a message was sent.
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
