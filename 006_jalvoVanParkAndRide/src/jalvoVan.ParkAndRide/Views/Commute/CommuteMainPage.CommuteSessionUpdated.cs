/*
 * Aligns each newly added commute session with an existing session in the view model that has the
 * same calendar day and commute type. For each added item that is a CommuteSession, the handler
 * searches viewModel.CommuteSessions and, when it finds a match, copies that match's full Date and
 * its morning and evening statuses onto the new item.
 */
using System;
using System.Linq;
using FFImageLoading;
using jalvoVan.Core.CustomRenderers;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.ParkAndRide.Resources;
using jalvoVan.Services.ApiServices.ApiCompany;
using jalvoVan.ParkAndRide.Extensions;
using jalvoVan.ParkAndRide.Behaviors;
using jalvoVan.ParkAndRide.ViewModels.Authentication;
using jalvoVan.ParkAndRide.ViewModels.MasterPage;
using jalvoVan.Services.HubServices;
using jalvoVan.ParkAndRide.Helpers;
using Xamarin.Essentials;
using jalvoVan.Services.OnlineStorage;
using jalvoVan.ParkAndRide.Interfaces;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommuteMainPage : ContentPage
    {
        private async void CommuteSessionUpdated(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A Reset carries no new items to inspect, so it and missing arguments end the handler
            // early.
            if (e == null || e.NewItems == null || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                return;
            }

            foreach (var item in e.NewItems)
            {
                var model = item as jalvoVan.ParkAndRide.Models.CommuteSession;
                if (model != null)
                {
                    // Only the date part is compared, so sessions at 08:00 and 18:30 on the same
                    // day with the same type match.
                    var exist = this.viewModel.CommuteSessions.Where(x => x.Date.Value.Date == model.Date.Value.Date && x.CommuteType == model.CommuteType);
                    if (exist.Any())
                    {
                        // Copying the whole Date replaces the new item's time of day with the
                        // match's time; filtering again by type below yields the same first match.
                        model.Date = exist.First().Date;
                        model.MorningStatus = exist.First(x => x.CommuteType == model.CommuteType).MorningStatus;
                        model.EveningStatus = exist.First(x => x.CommuteType == model.CommuteType).EveningStatus;
                    }
                }
            }
        }
    }
}
