/*
 * Defines row shapes for progress and approval data and, whenever the page appears, requests data
 * through clsCommon.mcGetData with the LoggedIssues key, the MyLoggedIssues.php name and the OPEN
 * and N arguments. MyInit is async void, so OnAppearing returns before that request finishes.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.CustomRenderers;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyLoggedIssuesOpenPage : ContentPage
    {
        public class moProgress
        {
            public string docnum;
            public string statusdesc;
            public double progress;
        }

        public class moApprovals
        {
            public string DocNum;
            public string DocEntry;
            public string DocStatus;
            public double TotalBeforeDisc;
            public string Project;
            public DateTime DocDate;
        }

        private ObservableCollection<moApprovals> coRequest = new ObservableCollection<moApprovals>();
        public ICommand refreshCommand { get; set; }
        public MyLoggedIssuesOpenPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so navigating back to the page repeats the request.
            MyInit();
        }

        private async void MyInit()
        {
            await clsCommon.mcGetData("LoggedIssues", "MyLoggedIssues.php", "OPEN","N");
        }

        private DataTemplate CreateSpacerTemplate()
        {
            // Each item the template builds is a new empty StackLayout 80 units high, giving blank
            // vertical space.
            return new DataTemplate(() => new StackLayout { HeightRequest = 80 });
        }
    }
}
