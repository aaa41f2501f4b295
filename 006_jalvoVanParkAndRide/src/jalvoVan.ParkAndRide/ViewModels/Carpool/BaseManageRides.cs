/*
 * Base view model for the carpool ride-management screens. It holds an observable list of ride
 * offers and turns each offer's seven day flags into a short, comma-separated day list for
 * display. It also asks the park-and-ride service to delete an offer and turns the reply into a
 * success flag and a message. Both methods report any exception to the analytics singleton instead
 * of throwing it, and still return a value. SetDays hands back the same collection it edited in
 * place.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Models;
using jalvoVan.Core.Popups;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.Carpool;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using jalvoVan.ParkAndRide.Models;
using jalvoVan.ParkAndRide.Services;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    public class BaseManageRides : BaseMainViewModel
    {
        private readonly IParkAndRideServices _parkAndRideServices;

        /// <summary>
        /// Starts as an empty collection, so bindings have a list before any offers are assigned.
        /// </summary>
        private ObservableCollection<CarpoolDriverModel> _rideOffers = new ObservableCollection<CarpoolDriverModel>();

        public ObservableCollection<CarpoolDriverModel> RideOffers
        {
            get => _rideOffers;
            set
            {
                SetProperty(ref _rideOffers, value);
                RaisePropertyChanged();
            }
        }

        public BaseManageRides(INavigationService navigationService, IParkAndRideServices parkAndRideServices,
            IPageDialogService pageDialogService) : base(navigationService, parkAndRideServices, pageDialogService)
        {
            _parkAndRideServices = parkAndRideServices;
        }

        #region -------View Methods --------

        /// <summary>
        /// Edits each offer in place and returns the same collection. The day text is built on top
        /// of whatever PickupDays already holds. For every flag equal to 1 it appends the day's
        /// abbreviation plus ", ", in Sunday-to-Saturday order.
        /// </summary>
        public ObservableCollection<CarpoolDriverModel> SetDays(ObservableCollection<CarpoolDriverModel> obj)
        {
            try
            {
                // Loops over a ToList snapshot of the list, but the items changed are the same
                // objects that obj holds.
                foreach (var item in obj.ToList())
                {
                    var st = new StringBuilder();
                    st.Append(item.PickupDays);
                    var result = false;

                    if (item.DaySundayActive == 1)
                    {
                        st.Append("Sun, ");
                        result = true;
                    }

                    if (item.DayMondayActive == 1)
                    {
                        st.Append("Mon, ");
                        result = true;
                    }

                    if (item.DayTuesdayActive == 1)
                    {
                        st.Append("Tue, ");
                        result = true;
                    }

                    if (item.DayWednesdayActive == 1)
                    {
                        st.Append("Wed, ");
                        result = true;
                    }

                    if (item.DayThursdayActive == 1)
                    {
                        st.Append("Thu, ");
                        result = true;
                    }

                    if (item.DayFridayActive == 1)
                    {
                        st.Append("Fri, ");
                        result = true;
                    }

                    if (item.DaySaturdayActive == 1)
                    {
                        st.Append("Sat, ");
                        result = true;
                    }

                    // PickupDays is overwritten only when at least one day flag is set.
                    if (result)
                    {
                        item.PickupDays = st.ToString();
                    }

                    // Drops the last two characters, the trailing ", ". For example, with
                    // PickupDays empty and Monday and Wednesday set, "Mon, Wed, " becomes "Mon,
                    // Wed".
                    if (!string.IsNullOrEmpty(item.PickupDays))
                    {
                        item.PickupDays = item.PickupDays.Remove(item.PickupDays.Length - 2);
                    }
                }
            }
            catch (Exception ex)
            {

                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return obj;
        }

        #endregion

        #region -------API Methods -------

        /// <summary>
        /// Returns (true, null) when the reply's Message equals the Success resource. A Conflict
        /// code gives (false, the server's message). Any other reply, a null reply, no internet or
        /// an exception all give (false, the delete-failed resource text).
        /// </summary>
        public async Task<Tuple<bool,string>> DeleteRideOffer(int id, bool isDriver)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var requestData = new DeleteRideModel()
                    {
                        ID = id
                    };
                    var result = await _parkAndRideServices.PostDeleteCarpoolRide(requestData, isDriver);
                    if (result != null)
                    {
                        if (result.Message == AppResources.Success)
                        {
                            return new Tuple<bool, string>(true,null);
                        }
                        else
                        {
                            if (result.Code == HttpResponseCode.Instance.Conflict)
                            {
                                return new Tuple<bool, string>(false, result.Message.ToString());
                            }

                            return new Tuple<bool, string>(false, AppResources.DeleteFailedTryLater);
                        }
                    }
                }
                else
                {
                    // Without internet access an alert is shown, and the method then falls through
                    // to the generic failure result.
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }

            }
            catch (Exception ex)
            {

                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return new Tuple<bool, string>(false, AppResources.DeleteFailedTryLater);
        }


        #endregion

    }
}
