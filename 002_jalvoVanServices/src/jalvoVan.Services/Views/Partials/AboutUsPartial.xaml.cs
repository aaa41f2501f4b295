/*
 * Builds a vendor service's "about us" panel. The constructor hides the main frame, then on the
 * main thread fetches the details, fills the labels, hours list, image carousel and contact
 * frames, and shows or hides each part depending on whether its value is present. Static flags and
 * the static EventSelected decide which sections appear, so they must be set before the view is
 * built, because they are read after the fetch completes. For open or ticket events, the selected
 * event's date range is expanded into a per-day timetable. Phone and email taps hand off to the
 * platform launcher, guarded by a shared flag.
 */
using jalvoVan.Core;
using jalvoVan.Core.Services;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AppResource = jalvoVan.Core.Resources.AppResources;
using jalvoVan.Core.Base.Services;
using jalvoVan.Core.Models;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using jalvoVan.Core.CustomException;

namespace jalvoVan.Services.Views.Partials
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutUsPartial : ContentView
	{
		private readonly ServicesListService _servicesListService;
		private readonly RequestProvider _requestProvider;
		private List<string> ImagePath { get; set; }
		private ObservableCollection<ServiceHoursData> ServiceHours { get; set; }
		private string OverviewOwnerImg { get; set; }
		private string OverviewOwnerName { get; set; }
		private string PhoneNum { get; set; }
		private string EmailId { get; set; }
		Color ColorCode { get; set; }
		/// <summary>
		/// These static flags are shared by every instance and are only read here: in the
		/// constructor callback and in CheckServiceHours.
		/// </summary>
		public static bool IsEvent { get; set; }
        public static bool IsDailySchedule { get; set; }
        public static bool IsEventStarted { get; set; }
        public static bool IsSingleEvent { get; set; }
        public static int EventType { get; set; }
        List<EventGrid> TheEventGrid { get; set; }
        public static EventDatum EventSelected
        {
            get; set;
        }
        public AboutUsPartial()
		{
			InitializeComponent();
            _requestProvider = new RequestProvider();
            _servicesListService = new ServicesListService(_requestProvider);
            ColorCode = Color.FromHex("#252525");
            serviceStatus.TextColor = ColorCode;
            serviceName.Text = AppData.ServiceName;

            mainFrame.IsVisible = false;

            // The fetch must finish before the event section is set up, because GetAboutsUsDetails
            // fills TheEventGrid through PopulateEventGrid and SetEventGrid reads it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await GetAboutsUsDetails();

                mainFrame.IsVisible = true;
                bool eventVisible = EventType == AppData.OpenEvent || EventType == AppData.Ticket;
                // The open/closed status row is hidden for both events and daily schedules.
                statusStack.IsVisible = !IsEvent && !IsDailySchedule;

                eventStack.IsVisible = eventVisible;
                // The close marker needs a time-slot or ticket event that is also single and
                // already started; open events never show it.
                eventClose.IsVisible = ((EventType == AppData.TimeSlots) || (EventType == AppData.Ticket)) && IsSingleEvent && IsEventStarted;
                // SetEventGrid can hide eventStack again when the grid turns out empty.
                if (eventVisible)
                {
                    SetEventGrid();
                }
                
            });
            
		}

		public async Task GetAboutsUsDetails()
		{
			try
			{
				// The indicator is hidden in the finally block, so it goes away on success, on no
				// network, and on a caught exception.
				CoreAppData.ShowActivityIndicator();
				if (AppData.IsNetworkAvailable)
				{
					string requestUri = $"vendorServiceId={AppData.VendorServiceId}";
					AboutsUsData model = await _servicesListService.AboutUsAsync(requestUri, "");
					// If the response or its Data is null, the exception is logged by the catch
					// below, and any fields set up to that point stay filled.
					if (string.IsNullOrEmpty(model.Data.OverviewAboutUs))
						serviceDescription.IsVisible = false;
					else
					{
						serviceDescription.IsVisible = true;
						serviceDescription.Text = model.Data.OverviewAboutUs;
					}
					ServiceHours = model.Data.ServiceHours;
					listView.ItemsSource = ServiceHours;
					// The server colour replaces the default dark colour set in the constructor.
					ColorCode = Color.FromHex(model.Data.ColorCode);
					serviceStatus.TextColor = ColorCode;
					serviceStatus.Text = model.Data.OverViewServiceHrsStatus;
					CheckServiceHours();
					PhoneNum = model.Data.OverviewOwnerPhone;
					phoneNumberLabel.Text = PhoneNum;
					CheckPhoneNum();
					EmailId = model.Data.OverviewOwnerMail;
					emailLabel.Text = EmailId;
					CheckEmailId();
					ImagePath = model.Data.ImagePath;
					ownerShopLocation.Text = model.Data.OverviewOwnerShopLoc;
					OverviewOwnerName = model.Data.OverviewOwnerName;
					overviewName.Text = OverviewOwnerName;
					OverviewOwnerImg = model.Data.OverviewOwnerImg;
					overviewImage.Source = OverviewOwnerImg;
					serviceCarousel.ItemsSource = ImagePath;
					CheckOwnerImageandName();
					if (model.Data.OverviewServiceHrsLeft == "")
						serviceHoursLeft.Text = "";
					else
						serviceHoursLeft.Text = model.Data.OverviewServiceHrsLeft;
					CheckImageAvailableOrnot();
                    PopulateEventGrid(model.Data.HolidayList);
					
				}
				else
				{
					CoreAppData.GetInstance.NoConnectivityAlert();
				}
			}
			catch (Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
			finally
			{
				CoreAppData.HideActivityIndicator();
			}
		}

        /// <summary>
        /// A null holiday list counts as no holidays. With no selected event, this returns before
        /// assigning TheEventGrid, so it keeps its earlier value, which is null on the first load.
        /// </summary>
        public void PopulateEventGrid(List<HolidayDataList> holidayList)
        {
            if(holidayList == null)
            {
                holidayList = new List<HolidayDataList>();
            }
            if(EventSelected == null)
            {
                return;
            }
            List<string> holidays = holidayList.Select(x => x.HolidayDate).ToList();
            List<EventGrid> eventGrid = new List<EventGrid>();

            // Dashes are turned into slashes so the strings match the ddmmyyyyString format. This
            // rewrites the shared EventSelected in place.
            EventSelected.FromDate = EventSelected.FromDate.Replace("-", "/");
            EventSelected.ToDate = EventSelected.ToDate.Replace("-", "/");
            // If either date fails to parse or there are no line entries, the grid stays empty and
            // SetEventGrid will hide the event section.
            if (DateTime.TryParseExact(EventSelected.FromDate, DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fromDate)
                    && DateTime.TryParseExact(EventSelected.ToDate, DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime toDate)
                    && EventSelected.LineInformation.Count > 0)
            {
                DateCheckForEvents(holidays, eventGrid, fromDate, toDate);
            }
            TheEventGrid = eventGrid;
        }

        private void DateCheckForEvents(List<string> holidays, List<EventGrid> eventGrid, DateTime fromDate, DateTime toDate)
        {
            // The index counts only the days that are added, so the i-th entry in LineInformation
            // belongs to the i-th kept day. Once the entries run out, the last one is reused.
            // Example: Thursday to Sunday with two entries gives Thursday entry 0, skips Friday
            // and Saturday, and gives Sunday entry 1.
            int index = 0;

            for(; fromDate <= toDate; fromDate = fromDate.AddDays(1))
            {
                string timeSlot = EventSelected.LineInformation.Count > index ? EventSelected.LineInformation[index] : EventSelected.LineInformation[EventSelected.LineInformation.Count - 1];
                //move to next date if it's a friday or saturday, or a holiday
                if (fromDate.DayOfWeek == DayOfWeek.Friday || fromDate.DayOfWeek == DayOfWeek.Saturday || holidays.Contains(fromDate.ToString(DateConstants.DateFormats.yyyymmddString).Replace("/", "-")))
                    continue;
                eventGrid.Add(new EventGrid()
                {
                    Date = fromDate.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/"),
                    TimeSlot = timeSlot,
                });
               
                index++;//increase the index only for valid dates

            }
	    }

		private void CheckServiceHours()
		{
			//service hours will always be invisible for events
			if (!IsEvent)
			{
				if (ServiceHours != null && ServiceHours.Count > 0)
				{
					serviceHourstack.IsVisible = true;
					// Each hour row gets 24 units plus 36 for the header. For example, 7 rows
					// gives 24*7+36 = 204.
					serviceHourstack.HeightRequest = 24 * ServiceHours.Count + 36;
				}
				else
				{
					serviceHourstack.IsVisible = false;
				}
			}
			else
			{
				serviceHourstack.IsVisible = false;
			}
		}

		private void CheckPhoneNum()
		{
			// Only an exact empty string hides the frame; a null value still shows it.
			if (PhoneNum != "")
				phoneFrame.IsVisible = true;
			else
				phoneFrame.IsVisible = false;
		}

		private void CheckEmailId()
		{
			if (EmailId != "")
				emailFrame.IsVisible = true;
			else
				emailFrame.IsVisible = false;
		}

		private void CheckOwnerImageandName()
		{
			// The owner card is hidden only when both the image and the name are empty.
			if (OverviewOwnerImg != "" || OverviewOwnerName != "")
				emailCardOne.IsVisible = true;
			else
				emailCardOne.IsVisible = false;

			// An empty image falls back to a bundled profile picture. On UWP, it uses a path to an
			// app package asset instead.
			if (OverviewOwnerImg == "")
			{
				OverviewOwnerImg = "Hamburgur_Profile.png";
				overviewImage.Source = OverviewOwnerImg;
				if (Device.RuntimePlatform == Device.UWP)
				{
					OverviewOwnerImg = "ms-appx:///Assets/blank_group.png";
					overviewImage.Source = OverviewOwnerImg;
				}
			}
		}

		private void CheckImageAvailableOrnot()
		{
			if (ImagePath == null || ImagePath.Count == 0)
			{
				serviceCarousel.IsVisible = false;
			}
			else
			{
				serviceCarousel.IsVisible = true;
			}
		}

		private void Phone_Tapped_Clicked(object sender, EventArgs e)
		{
			// CanOpenDialler is shared with the email handler and blocks repeated launches while
			// one is pending. Here it is reset after an error, or always on iOS.
			if (AppData.CanOpenDialler)
			{
				AppData.CanOpenDialler = false;
				try
				{
					// Dashes and plus signs are stripped before the tel URI is built, so "+1-555"
					// becomes "1555".
					string phoneNumber = PhoneNum.Replace("-", "").Replace("+", "");
					Launcher.OpenAsync(new Uri("tel://" + phoneNumber));
				}
				catch (Exception ex)
				{
					AppData.CanOpenDialler = true;
					AnalyticsSingleton.GetInstance.Analyze(ex);
				}
				finally
				{
					if (Device.RuntimePlatform == Device.iOS)
					{
						AppData.CanOpenDialler = true;
					}
				}
			}
		}

		private void Email_Tapped_Clicked(object sender, EventArgs e)
		{
			if (AppData.CanOpenDialler)
			{
				AppData.CanOpenDialler = false;
				try
				{
					string uri = string.Empty;
					// Characters outside the range U+0000 to U+00FF are removed before the address
					// goes into the mailto URI.
					string urlString = System.Text.RegularExpressions.Regex.Replace(EmailId, @"[^\u0000-\u00FF]", string.Empty);
					if (Device.RuntimePlatform == Device.UWP)
					{
						// UWP gets a subject-only URI and an "opening email" alert. Other
						// platforms also get an empty body parameter.
						uri = $"mailto:{urlString}?subject={string.Empty}";
						CoreAppData.GetInstance.GenericAlert("", AppResource.OpeningEmail);
					}
					else
						uri = $"mailto:{urlString}?subject=&body={string.Empty}";
					Launcher.OpenAsync(new Uri(uri));
				}
				catch (Exception ex)
				{
					AppData.CanOpenDialler = true;
					AnalyticsSingleton.GetInstance.Analyze(ex);
				}
				finally
				{
					// Unlike the phone handler, this one also resets the flag on UWP.
					if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.UWP)
					{
						AppData.CanOpenDialler = true;
					}
				}
			}
		}

        private void SetEventGrid()
        {
            // An empty or unset grid hides the whole event section, even when the event type asked
            // for it.
            if(TheEventGrid == null || TheEventGrid.Count == 0)
            {
                eventStack.IsVisible = false;
                return;
            }
            // Each row is 26 units tall, and the list is sized to fit every row. For example, 5
            // days gives 130.
            eventTimeTable.HeightRequest = 26 * TheEventGrid.Count;
            eventTimeTable.RowHeight = 26;
            eventTimeTable.ItemsSource = TheEventGrid;
        }

	}
}
