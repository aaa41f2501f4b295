/*
 * Forwards page events to the DateAndTimeSlotViewModel set as BindingContext: back presses, each
 * appearance, and taps on service or event slot buttons, which pass their own bound slot to the
 * matching command.
 */
#region Using Directives

using jalvoVan.Services.Models;
using jalvoVan.Services.ViewModels;
using System;
using Xamarin.Forms;

#endregion

namespace jalvoVan.Services.Views
{
    public partial class DateAndTimeSlotPage : ContentPage
    {
        
        public DateAndTimeSlotPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as DateAndTimeSlotViewModel).GoBack();

            // Returning false lets Xamarin.Forms run its default back navigation after GoBack.
            return false;
        }

        protected override void OnAppearing()
        {
            // CanNavigate is reset to true on every appearance.
            base.OnAppearing();
            (BindingContext as DateAndTimeSlotViewModel).CanNavigate = true;
        }

        private void TimeButton_Clicked(object sender, EventArgs e)
        {
            var viewModel = BindingContext as DateAndTimeSlotViewModel;
            if (viewModel != null)
            {
                // A templated button's BindingContext is its slot item; a non-SlotBase item
                // becomes null.
                var model = (sender as Button).BindingContext as SlotBase;
                viewModel.SelectedServiceSlotCommand.Execute(model);
            }

        }

        private void EventTimeButton_Clicked(object sender, EventArgs e)
        {
            var viewModel = BindingContext as DateAndTimeSlotViewModel;
            if (viewModel != null)
            {
                // Same as service slots, but the item is cast to EventSlotBase.
                var model = (sender as Button).BindingContext as EventSlotBase;
                viewModel.SelectedEventSlotCommand.Execute(model);
            }

        }
    }
}
