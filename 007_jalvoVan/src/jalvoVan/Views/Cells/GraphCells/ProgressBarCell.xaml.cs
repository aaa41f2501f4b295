/*
 * When the cell appears, it reads a number from the progress bar's ClassId and animates the bar to
 * it linearly over 600 ms; any failure is reported to analytics instead of being thrown.
 */
using jalvoVan.Core.CustomException;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells.GraphCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressBarCell : Core.Helpers.BaseTemplateCell
    {
        public ProgressBarCell()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // ClassId carries the target progress as text; null gives 0, and non-numeric text
                // throws into the catch.
                var value = Convert.ToDouble(progressGraph.ClassId);
                await progressGraph.ProgressTo(value, 600, Easing.Linear);
            }
            catch (Exception ex)
            {
                // The method is async void, so an exception that escaped here could not be caught
                // by any caller.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
