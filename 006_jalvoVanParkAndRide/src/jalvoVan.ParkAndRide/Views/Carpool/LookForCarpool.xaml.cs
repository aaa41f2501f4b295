/*
 * A Xamarin.Forms page for a carpool search. It lets the user pick a departure date, writes that
 * date into its LookForCarpoolViewmodel in two formats and starts the ride query. When the page
 * disappears, it copies the locations and dates into the shared ParkAndRideAppData instance.
 */
using System;
using System.Globalization;
using jalvoVan.Core;
using jalvoVan.Core.DateConstants;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LookForCarpool : ContentPage
    {

        public LookForCarpool()
        {
            InitializeComponent();
            // Matches the one-month window the UWP calendar uses in the tap handler.
            DatePicker.MaximumDate = DateTime.Now.AddMonths(1);
        }

        protected override void OnDisappearing()
        {
            ParkAndRideAppData.GetInstance.FromLocationHome = (BindingContext as LookForCarpoolViewmodel).FromLocationString;
            ParkAndRideAppData.GetInstance.ToLocationHome = (BindingContext as LookForCarpoolViewmodel).ToLocationString;
            // Both the API-format date and the display label are kept.
            ParkAndRideAppData.GetInstance.DateStringHome = (BindingContext as LookForCarpoolViewmodel).APIDepartDate;
            ParkAndRideAppData.GetInstance.DateStringHomeUI = (BindingContext as LookForCarpoolViewmodel).DepartDateLabel;
        }

        void SetDepartDate(DateTime dateResult, LookForCarpoolViewmodel obj)
        {
            // The tap handler parses this label back with the same format, so the two must stay in
            // step.
            obj.DepartDateLabel = dateResult.ToString(DateFormats.ddmmyyyyString,CultureInfo.CurrentCulture);
            obj.APIDepartDate = dateResult.ToString(DateFormats.yyyymmddString, CultureInfo.CurrentCulture);
            obj.EnableDepartDatePickerCommand = false;
            // The ride query is not awaited, so this method returns before it finishes.
            System.Threading.Tasks.Task.Run(() => {
                return obj.RideAPI();
            });
        }

        async void DateTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {

            if (!(BindingContext is LookForCarpoolViewmodel obj)) return;
           
            // Taps do nothing on other platforms.
            if (Device.RuntimePlatform != "UWP") return;
            
            obj.EnableDepartDatePickerCommand = true;

            // If the label fails to parse, no calendar opens and the picker command stays enabled.
            if(DateTime.TryParseExact(obj.DepartDateLabel, DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture, DateTimeStyles.None, out var resultDate))
            {
                var result = await CoreAppData.GetInstance.RgCalendar(DateTime.Now, DateTime.Now.AddMonths(1), resultDate);
                if (result.IsOK)
                {
                    SetDepartDate(result.SelectedDate,obj);    
                }
            }    
        }
    }
}
