/*
 * Page code that hands the back button to its view model and sets a collection grid's column count
 * by platform.
 */
using System;

using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class ServiceRequestOptionsPage : ContentPage
    {
        public ServiceRequestOptionsPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            var context = this.BindingContext as ViewModels.ServiceRequestOptionsViewmodel;
            // Returning true consumes the press, so the view model handles navigation.
            context.GoBackMethod();
            return true;
        }

        void serviceCollection_SizeChanged(object sender, EventArgs e)
        {

            if(Device.RuntimePlatform == "UWP")
            {
                // One column per 100 width units, e.g. 350 gives 3, with a minimum of 1.
                var width = (int)(serviceCollection.Width / 100);
                theGrid.Span = Math.Max(1, width);
            }
            else
            {
                theGrid.Span = 3;

            }
        }
    }
}
