using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Popups
{
	/// <summary>
	///       ExitAppPopUp Popup
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExitAppPopUp : PopupPage
	{
		/// <summary>
		///    Identifier
		/// </summary>
		private string _sender;

		/// <summary>
		///       Initializes a new instance of the <see cref="ExitAppPopUp" /> class.
		/// </summary>
		public ExitAppPopUp()
		{
			InitializeComponent();
			// An empty sender never equals "Disclaimer", so exiting from this instance leaves the
			// essential preferences in place.
			_sender = string.Empty;
		}

		/// <summary>
		///       Initializes a new instance of the <see cref="ExitAppPopUp" /> class.
		/// </summary>
		/// <param name="from">From calendar or route.</param>
		public ExitAppPopUp(string from)
		{
			InitializeComponent();
			_sender = from;
		}

		/// <summary>
		///       Handles the Clicked event of the CancelButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private async void CancelButton_Clicked(object sender, System.EventArgs e)
		{
			// The handler is async void, so an exception escaping it could not be observed by any
			// caller; it is caught and reported here instead.
			try
			{
				await CoreAppData.GetInstance.RemovePopupPageMethod(true);
			}
			catch (System.Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
		}

		/// <summary>
		///       Handles the Clicked event of the ExitButton control.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">E</param>
		private void ExitButton_Clicked(object sender, System.EventArgs e)
		{
			// Preferences are cleared before the exit request is made.
			try
			{
				// If this is the disclaimer page, delete the preferences
				if (_sender == "Disclaimer")
				{
					// The comparison is exact and case-sensitive; any other sender, including null
					// passed to the second constructor, skips the clearing.
					CoreAppData.GetInstance.ClearEssentialPreferences();
				}

				(DependencyService.Get<Interfaces.ICloseApplication>(DependencyFetchTarget.GlobalInstance))?
					.ExitApplication();
			}
			catch (System.Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
		}
	}
}
