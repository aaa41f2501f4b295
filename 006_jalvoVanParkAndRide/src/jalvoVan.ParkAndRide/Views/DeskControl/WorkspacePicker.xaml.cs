/*
 * Shows a popup list of workspaces, scrolls to the one marked selected on iOS and Android, and
 * reports a tapped workspace to the caller through the callback. Item taps and the back button
 * slide the content down and then remove the popup; the tap gesture handler removes it without the
 * slide. A shared wait flag is set while the page appears and cleared when it disappears.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.ParkAndRide.Models.DeskControl;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class WorkspacePicker : PopupPage
  {
    /// <summary>
    /// A tap on the workspace with this ID closes the popup without calling the callback.
    /// </summary>
    int assignedWorkSpaceId;

    public WorkspacePicker(ObservableCollection<EntityDetails> workSpaceDetails, int assignedWorkSpaceId,
      Action<bool, EntityDetails> callback)
    {
      try
      {
        InitializeComponent();
        this.Callback = callback;
        workspacePickerHeader.Text = "Select workspace";
        workspaceList.ItemsSource = workSpaceDetails;
        this.assignedWorkSpaceId = assignedWorkSpaceId;

        // Null when no item has IsSelected, in which case no scroll happens.
        var defaultWorkSpace = workSpaceDetails.FirstOrDefault(x => x.IsSelected);
        switch (Device.RuntimePlatform)
        {
          case Device.iOS:
          case Device.Android:
            if (defaultWorkSpace != null)
              workspaceList.ScrollTo(defaultWorkSpace, ScrollToPosition.Center, true);
            break;
        }
      }
      catch (Exception ex)
      {
        AnalyticsSingleton.GetInstance.Analyze(ex);
      }
    }

    event Action<bool, EntityDetails> Callback;
    async void WorkspaceList_ItemTapped(object sender, ItemTappedEventArgs e)
    {
      try
      {
        var selectedWorkspace = e.Item as EntityDetails;
        // With assigned 7, tapping 7 only closes; tapping 9 calls the callback with true first.
        if (selectedWorkspace.EntityID != assignedWorkSpaceId)
        {
          Callback(true, selectedWorkspace); 
        }
        await StackAnimation();
        await CoreAppData.GetInstance.RemovePopupPageMethod(false);
      }
      catch (Exception ex)
      {
        AnalyticsSingleton.GetInstance.Analyze(ex);
      }
    }

    private async Task StackAnimation()
    {
      // Slides the content 275 units down from its current offset over 150 ms.
      await floatingContent.TranslateTo(floatingContent.TranslationX, floatingContent.TranslationY + 275, 150, Easing.SinOut);
    }

    protected override bool OnBackButtonPressed()
    {
      CloseOnBackButton();
      // Returning true stops the default back handling; the popup closes asynchronously instead.
      return true;
    }

    private async void CloseOnBackButton()
    {
      try
      {
        await StackAnimation();
        await CoreAppData.GetInstance.RemovePopupPageMethod(false);
      }
      catch (Exception ex)
      {
        AnalyticsSingleton.GetInstance.Analyze(ex);
      }
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      CoreAppData.RgPluginWait = true;
    }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();
      CoreAppData.RgPluginWait = false;
      // Detaches the list from the caller's collection.
      workspaceList.ItemsSource = null;
    }

    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
      try
      {
        // Closes immediately, with no slide and no callback.
        await CoreAppData.GetInstance.RemovePopupPageMethod(false);
      }
      catch (Exception ex)
      {
        AnalyticsSingleton.GetInstance.Analyze(ex);
      }
    }
  }
}
