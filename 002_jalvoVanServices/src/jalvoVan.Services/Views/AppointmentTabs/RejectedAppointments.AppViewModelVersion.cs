/*
 * Displays rejected appointments in a Xamarin.Forms page whose list binds to a view model shared
 * on the App object rather than to the page's own binding context. A filter passed as the
 * "APPOINTMENTFILTER" query value is forwarded to that shared view model.
 */
using System;
using FFImageLoading.Transformations;
using jalvoVan.Core.ViewModels;
using ImageCircle.Forms.Plugin.Abstractions;
using Prism;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.IoC;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace jalvoVan.Services.Views.AppointmentTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty("AppointmentFilter", "APPOINTMENTFILTER")]
    public partial class RejectedAppointments : ContentPage
    {
        public RejectedAppointments()
        {
            InitializeComponent();

            BindingContextChanged += AppointmentsPage_BindingContextChanged;

            // The list gets its own binding context, so a later change to the page's
            // BindingContext does not rebind it.
            rejectedListView.BindingContext = ((App)Application.Current).RejectedAppointmentsVM;
            NavigationPage.SetHasNavigationBar(rejectedPagePage, false);
            // The theme is read once, when the page is built, so a later theme switch leaves this
            // background as it was.
            rejectedPagePage.BackgroundImage = Application.Current.RequestedTheme == OSAppTheme.Light ? "BackgroundGloss.png" : "Background.png";
        }

        #region Properties
        public string AppointmentFilter
        {
            set
            {
                // A null or empty filter is ignored, so the list keeps whatever filtering it
                // already had.
                if (!string.IsNullOrEmpty(value))
                {
                    ((App)Application.Current).RejectedAppointmentsVM.FilterApppointments(value);
                }
            }
        }
        #endregion

        #region Methods
        private void AppointmentsPage_BindingContextChanged(object sender, EventArgs e)
        {
            // The handler removes itself on its first call, so it runs only once and does nothing
            // else.
            BindingContextChanged -= AppointmentsPage_BindingContextChanged;
        }
        #endregion
    }
}
