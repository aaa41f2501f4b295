/*
 * Shows feedback types in a popup list; tapping one broadcasts it through MessagingCenter under
 * "FeedbackTypeSelectedKey", then closes the popup, and any exception goes to the analytics
 * singleton.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Helpers;
using jalvoVan.Models;


namespace jalvoVan.Views.Popups
{
	using Prism;
	using Rg.Plugins.Popup.Pages;
	using System.Collections.ObjectModel;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;


	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FeedbackPicker : PopupPage
	{
		public FeedbackPicker(ObservableCollection<FeedbackEntity> types)
		{

			InitializeComponent();
			// The frame height grows by 75 per type, so 4 types give 300.
			typeFrame.HeightRequest = types.Count * 75;
			typeList.ItemsSource = types;

		}


		private async void typeList_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				var type = e.Item as FeedbackEntity;
				// Subscribers get null if the tapped item is not a FeedbackEntity.
				MessagingCenter.Send(this, "FeedbackTypeSelectedKey", type);
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
			catch (System.Exception ex)
			{
				AnalyticsSingleton.GetInstance.Analyze(ex);
			}
		}
	}
}
