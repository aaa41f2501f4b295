/*
 * Lays out a widget grid whose column count follows the collection's width on UWP and is fixed at
 * three elsewhere, and sets shared flags whenever the page appears.
 */
using jalvoVan.ViewModels;
using System;
using Xamarin.Forms;

namespace jalvoVan.Views
{
    public partial class WidgetListPage : ContentPage
    {
        public WidgetListPage()
        {
            InitializeComponent();
        }

        private void WidgetListPage_SizeChanged(object sender, EventArgs e)
        {
            var platform = Device.RuntimePlatform;
            if (platform =="UWP")
            {
                var width = widgetCollection.Width;
                // Integer cast truncates, so a width of 400 gives 4 columns.
                var colSpan = (int)(width / 90);
                // Widths under 90, such as 0 before layout, would give 0 columns, so the span is
                // kept at 1 or more.
                theGrid.Span = Math.Max(1, colSpan);
            }
            else
            {
                theGrid.Span = 3;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so these shared flags are set again each time.
            SmartAppData.IsWidgets = true;
            SmartAppData.IsFeaturedCards = false;
        }
    }
}
