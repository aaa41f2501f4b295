/*
 * Creates the events service page through a parameterless constructor that builds its layout from
 * markup compiled at build time.
 */
using CarouselView.FormsPlugin.Abstractions;
using jalvoVan.Services.Controls;
using jalvoVan.Core.TrackingEventArgsConfiguration;
using jalvoVan.Services.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsServicePage : ContentPage
    {
        public EventsServicePage()
        {
            // Loads the controls declared in the page's XAML; fields named in markup stay null
            // until this call runs.
            InitializeComponent();
        }
    }
}
