using jalvoVan.Services.Services;
using jalvoVan.Services.Services.Appointments;
using jalvoVan.Services.Services.Authentication;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Interfaces.Notifications;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using jalvoVan.Services.Services.Filters;
using jalvoVan.Core.Interfaces.Appointment;
using jalvoVan.Core.Interfaces.MyAppointment;

namespace jalvoVan.Services
{
    public class ServicesModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {

        }
    }
}
