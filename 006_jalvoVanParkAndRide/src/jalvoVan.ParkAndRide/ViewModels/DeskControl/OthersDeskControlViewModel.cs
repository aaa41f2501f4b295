/*
 * Drives a desk-control screen where the user picks a floor, then a workspace, then a desk (or a
 * set of extra desks), sets temperature or light level and colour, and can save that desk as a
 * favourite. Each pick feeds the next: a floor selection loads its workspaces through
 * _eWCServices, a workspace selection loads its desks, and a desk selection shows the matching
 * controls. When navigation parameters say a desk is already allocated, the same chain runs on its
 * own, using _proxyModel to carry the matched entity from one level to the next. Changes are
 * written into the shared _ewcObject and posted only when the save command runs. Favourites are
 * kept in MyFavoriteDesks, which maps desk names to map ids.
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using jalvoVan.ParkAndRide.Models.DeskControl;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.Core.CustomException;
using System.Collections.ObjectModel;
using jalvoVan.Core;
using Xamarin.Essentials;
using jalvoVan.Core.Resources;
using System.Windows.Input;
using System.Linq;
using jalvoVan.Core.Models;
using System.Text;
using Rg.Plugins.Popup.Services;
using System.Globalization;
using jalvoVan.ParkAndRide.Views.DeskControl;

namespace jalvoVan.ParkAndRide.ViewModels.DeskControl
{
    public class OthersDeskControlViewModel : BaseDeskControl
    {
        #region private and protected return field

        /// <summary>
        /// Workspaces of the selected floor; it is replaced each time a new floor's workspaces are
        /// loaded.
        /// </summary>
        private ObservableCollection<EntityDetails> _workspaceList;
        /// <summary>
        /// Desks of the selected workspace, used for single-desk selection and highlighting.
        /// </summary>
        private ObservableCollection<EntityDetails> _cubicNumberList;
        /// <summary>
        /// Copies of the desks in _cubicNumberList, so multi-desk selection flags can change
        /// without touching the single-desk highlight in _cubicNumberList.
        /// </summary>
        private ObservableCollection<EntityDetails> _ewcCubicNumberList;
        private ObservableCollection<EntityDetails> _floorsList;

        private bool _isTemperatureButtonVisible;
        private bool _areLightSliderVisible;
        /// <summary>
        /// True while a pre-allocated desk is still being selected automatically;
        /// OnCubicleSelectedCommandAction clears it once the chain reaches a desk.
        /// </summary>
        private bool _isDeskAllocated;
        private bool _isLightControl;
        /// <summary>
        /// Floor entity id of the allocated desk. Floors are matched by id, while workspaces and
        /// desks are matched by name.
        /// </summary>
        private int _floorAllocated;

        private string _workspaceAllocated = "";
        /// <summary>
        /// Name of the current or allocated desk; it seeds the multi-desk selection and the EWC
        /// picker.
        /// </summary>
        private string _cubeAllocated = "";
        private string _extendedDeskLabel;
        private bool _ewcEnabled;
        /// <summary>
        /// Shared request object that every control change writes into and
        /// SaveExtendedWorkspaceAction posts. Its desk list is created in the constructor so Count
        /// checks can run before any data arrives.
        /// </summary>
        private EwcPostModel _ewcObject = new EwcPostModel();
        /// <summary>
        /// Entity matched by the last Extract step for the allocated desk, handed on to the next
        /// selection level.
        /// </summary>
        private EntityDetails _proxyModel;

        private float _temperatureValue;
        private double _lightLevel;
        private double _lightColorK;

        private int _floorSelectedEntityId;
        private int _workspaceSelectedEntityId;
        private int _deskSelectedEntityId;

        private bool _isFavorite;
        private bool _isEditFav;
        private bool _isBrightSliderVisible;
        private bool _isColorSliderVisible;
        private bool _ewcStackEnabled;
        /// <summary>
        /// Map id of the favourite being edited; -1 means none.
        /// </summary>
        private int _editFavMapId;

        private bool _isPromptVisible = true;
        private string _deskSelectPrompt = string.Empty;

        private bool _isFavoriteEnabled = true;
        private bool _isEWCStackVisible = true;
        private bool _isGrayBtnVisible;

        private bool _checkIconVisisble;

        /// <summary>
        /// Last control changed (temperature, light level or light colour); it decides what
        /// PostEwcChange sends.
        /// </summary>
        private EwcType selectedActionType;
        /// <summary>
        /// Set by any temperature or light change; until it is true, saving shows a prompt instead
        /// of posting.
        /// </summary>
        private bool BrightnessSlected;
        #endregion
        #region public field binding

        public bool CheckIconVisisble { get => _checkIconVisisble; set { _checkIconVisisble = value; RaisePropertyChanged(); } } 
        
        public bool IsTemperatureButtonVisible { get => _isTemperatureButtonVisible; set { _isTemperatureButtonVisible = value; RaisePropertyChanged(); } }
        public bool AreLightSliderVisible { get => _areLightSliderVisible; set { _areLightSliderVisible = value; RaisePropertyChanged(); } }

        public float TemperatureValue { get => _temperatureValue; set { _temperatureValue = value; RaisePropertyChanged(); } }
        public double LightLevel { get => _lightLevel; set { _lightLevel = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Never reports a colour temperature below 2600. For example, a stored 0 reads as 2600,
        /// while 3272 reads back unchanged.
        /// </summary>
        public double LightColorK { get => _lightColorK < 2600 ? 2600 : _lightColorK; set { _lightColorK = value; RaisePropertyChanged(); } }
        public bool IsBrightSliderVisible { get => _isBrightSliderVisible; set { _isBrightSliderVisible = value; RaisePropertyChanged(); } }
        public bool IsColorSliderVisible { get => _isColorSliderVisible; set { _isColorSliderVisible = value; RaisePropertyChanged(); } }
        public ObservableCollection<EntityDetails> FloorList { get => _floorsList; set { _floorsList = value; RaisePropertyChanged(); } }
        public ObservableCollection<EntityDetails> WorkspaceList { get => _workspaceList; set { _workspaceList = value; RaisePropertyChanged(); } }
        public ObservableCollection<EntityDetails> CubicleList { get => _cubicNumberList; set { _cubicNumberList = value; RaisePropertyChanged(); } }
        public ObservableCollection<EntityDetails> EwcCubicNumberList { get => _ewcCubicNumberList; set { _ewcCubicNumberList = value; RaisePropertyChanged(); } }
        public bool IsPromptVisible { get => _isPromptVisible; set { _isPromptVisible = value; RaisePropertyChanged(); } }
        public string DeskSelectPrompt { get => _deskSelectPrompt; set { _deskSelectPrompt = value; RaisePropertyChanged(); } }
        public string ExtendedDeskLabel { get => _extendedDeskLabel; set { _extendedDeskLabel = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Turning EWC on disables the favourite button. The two overrides that follow take
        /// priority over the plain result, in this order: edit mode first, then the
        /// IsTrairigaDefault setting.
        /// </summary>
        public bool EwcEnabled
        {
            get => _ewcEnabled;
            set
            {
                _ewcEnabled = value;
                IsFavoriteEnabled = !_ewcEnabled;
                // EWC and favourite exclude each other. If the desk is already a favourite, this
                // re-enters the setter with false, which ends the recursion and leaves
                // IsFavoriteEnabled true.
                if (IsFavorite && EwcEnabled) EwcEnabled = false;
                // Reads the property after the possible reset, so the gray button reflects the
                // final EWC state.
                IsGrayBtnVisible = EwcEnabled;
                if (_isEditFav)
                {
                    IsFavoriteEnabled = true;
                    IsGrayBtnVisible = false;
                }
                if (ParkAndRideAppData.GetInstance.IsTrairigaDefault) 
                {
                    IsFavoriteEnabled = false;
                    IsGrayBtnVisible = true;
                }
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Marking a favourite disables the EWC stack and switches EWC off, which keeps the mutual
        /// exclusion from the other side.
        /// </summary>
        public bool IsFavorite
        {
            get => _isFavorite;
            set
            {
                _isFavorite = value;
                EwcStackEnabled = !_isFavorite;
                if (IsFavorite && EwcEnabled) EwcEnabled = false;
                RaisePropertyChanged();
            }
        }
        public bool IsEditFav { get => _isEditFav; set { _isEditFav = value; RaisePropertyChanged(); } }
        public bool IsFavoriteEnabled { get => _isFavoriteEnabled; set { _isFavoriteEnabled = value; RaisePropertyChanged(); } }
        public bool EwcStackEnabled { get => _ewcStackEnabled; set { _ewcStackEnabled = value; RaisePropertyChanged(); } }
        public bool IsEWCStackVisible { get => _isEWCStackVisible; set { _isEWCStackVisible = value; RaisePropertyChanged(); } }
        public bool IsGrayBtnVisible { get => _isGrayBtnVisible; set { _isGrayBtnVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Desk name to favourite map id. A desk appears at most once, and a later write for the
        /// same name replaces the earlier id.
        /// </summary>
        public Dictionary<string, int> MyFavoriteDesks { get; set; } = new Dictionary<string, int>();
        #endregion
        /// <summary>
        /// The property returns a new command on each read, bound to the floor selection handler.
        /// </summary>
        public DelegateCommand<EntityDetails> FloorSelectedCommand => new DelegateCommand<EntityDetails>(OnFloorSelectedCommandAction);
        public DelegateCommand FloorDropdownCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    try
                    {
                        // Ignores taps while a popup is waiting or a request is running. An empty
                        // floor list also does nothing here, unlike the workspace and desk
                        // pickers, which show an alert.
                        if (CoreAppData.RgPluginWait || IsBusy)
                        {
                            return;
                        }
                        if (FloorList.Count > 0)
                        {
                            // On UWP the popup is pushed from the main thread through
                            // BeginInvokeOnMainThread. Other platforms push it directly. The push
                            // is not awaited in either case.
                            if (Device.RuntimePlatform == "UWP")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // The picker receives the current floor id for its initial
                                    // highlight and calls back with whether the user confirmed and
                                    // which floor was chosen.
                                    var page = new FloorPicker(FloorList, _floorSelectedEntityId, (proceed, entityDetails) =>
                                    {
                                        ProceedFloorPicker(proceed, entityDetails);
                                    });
                                    PopupNavigation.Instance.PushAsync(page);
                                });
                            }
                            else
                            {
                                var page = new FloorPicker(FloorList, _floorSelectedEntityId, (proceed, entityDetails) =>
                                {
                                    ProceedFloorPicker(proceed, entityDetails);
                                });
                                PopupNavigation.Instance.PushAsync(page);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                });
            }
        }
        /// <summary>
        /// Runs only when the picker was confirmed. It resets the control values, favourite and EWC
        /// before selecting the floor, so settings from the previous desk don't carry over to the
        /// new floor.
        /// </summary>
        private void ProceedFloorPicker(bool proceed, EntityDetails entityDetails)
        {
            if (proceed)
            {
                DefaultValueSet();
                IsFavorite = false;
                EwcEnabled = false;
                OnFloorSelectedCommandAction(entityDetails);
            }
        }
        public DelegateCommand<EntityDetails> WorkspaceSelectedCommand => new DelegateCommand<EntityDetails>(OnWorkspaceSelectedCommandAction);
        public DelegateCommand WorkspaceDropdownCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        // The empty check comes before the popup-wait check, so the user still
                        // gets the "no workspace" alert while a popup is pending.
                        if (WorkspaceList.Count <= 0)
                        {
                            CoreAppData.GetInstance.GenericAlert("", AppResources.FloorHasNoWorkspace + Environment.NewLine + AppResources.SelectOtherFloor);
                            return;
                        }
                        if (CoreAppData.RgPluginWait) return;
                        if (Device.RuntimePlatform == "UWP")
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                var page = new WorkspacePicker(WorkspaceList, _workspaceSelectedEntityId, (proceed, entityDetails) =>
                                {
                                    ProceedWorkspacePicker(proceed, entityDetails);
                                });
                                PopupNavigation.Instance.PushAsync(page);
                            });
                        }
                        else
                        {
                            var page = new WorkspacePicker(WorkspaceList, _workspaceSelectedEntityId, (proceed, entityDetails) =>
                            {
                                ProceedWorkspacePicker(proceed, entityDetails);
                            });
                            PopupNavigation.Instance.PushAsync(page);
                        }
                    }
                    catch (Exception ex)
                    {
                        AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                });
            }
        }
        /// <summary>
        /// Same reset as for floors, then selects the workspace, which starts loading its desks.
        /// </summary>
        private void ProceedWorkspacePicker(bool proceed, EntityDetails entityDetails)
        {
            if (proceed)
            {
                DefaultValueSet();
                IsFavorite = false;
                EwcEnabled = false;
                OnWorkspaceSelectedCommandAction(entityDetails);
            }
        }
        public DelegateCommand<EntityDetails> CubicleSelectedCommand => new DelegateCommand<EntityDetails>(OnCubicleSelectedCommandAction);
        public DelegateCommand CubicleDropdownCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        if (CubicleList.Count <= 0)
                        {
                            CoreAppData.GetInstance.GenericAlert("", AppResources.WorkspaceHasNoDesk + Environment.NewLine + AppResources.SelectOtherWorkspace);
                            return;
                        }
                        if (CoreAppData.RgPluginWait) return;
                        if (Device.RuntimePlatform == "UWP")
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                var page = new DeskPicker(CubicleList, _deskSelectedEntityId, MyFavoriteDesks, (proceed, entityDetails) =>
                                {
                                    ProceedDeskPicker(proceed, entityDetails);
                                });
                                PopupNavigation.Instance.PushAsync(page);
                            });
                        }
                        else
                        {
                            var page = new DeskPicker(CubicleList, _deskSelectedEntityId, MyFavoriteDesks, (proceed, entityDetails) =>
                            {
                                ProceedDeskPicker(proceed, entityDetails);
                            });
                            PopupNavigation.Instance.PushAsync(page);
                        }
                    }
                    catch (Exception ex)
                    {
                        AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                });
            }
        }
        /// <summary>
        /// Clears the selected brightness and colour buttons by passing -1 before selecting the
        /// desk. EwcCubeSetup then makes the new desk part of the multi-desk selection.
        /// </summary>
        private void ProceedDeskPicker(bool proceed, EntityDetails entityDetails)
        {
            if (proceed)
            {
                DefaultValueSet();
                IsFavorite = false;
                CheckIconVisisble = true;
                AdjustBrightnessButtons(-1, BrightnessButtons);
                AdjustColorButtons(-1, ColorButtons);
                OnCubicleSelectedCommandAction(entityDetails);
                EwcCubeSetup(entityDetails);
                // With the IsTrairigaDefault setting, the favourite button stays enabled but shows
                // the gray state, and FavoriteDeskAction later refuses the action with a toast.
                if (ParkAndRideAppData.GetInstance.IsTrairigaDefault)
                {
                    IsFavorite = false;
                    IsFavoriteEnabled = true;
                    IsGrayBtnVisible = true;
                }
            }
        }
        public DelegateCommand EwcDeskCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        if (EwcCubicNumberList.Count <= 0)
                        {
                            CoreAppData.GetInstance.GenericAlert("", AppResources.WorkspaceHasNoDesk + Environment.NewLine + AppResources.SelectOtherWorkspace);
                            return;
                        }
                        if (CoreAppData.RgPluginWait) return;

                        // Hands the picker fresh copies, so selections changed in the popup only
                        // reach EwcCubicNumberList if the user confirms and ProceedEwcDeskPicker
                        // replaces the list.
                        var pickerList = new ObservableCollection<EntityDetails>();
                        foreach (var entity in EwcCubicNumberList)
                        {
                            pickerList.Add(
                                new EntityDetails
                                {
                                    EntityID = entity.EntityID,
                                    EntityName = entity.EntityName,
                                    IsSelected = entity.IsSelected
                                }
                            );
                        }
                        if (Device.RuntimePlatform == "UWP")
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // The current desk name is passed so the picker can treat it as
                                // part of the selection.
                                var page = new EwcDeskPicker(pickerList, _cubeAllocated, MyFavoriteDesks, (proceed, entityDetails) =>
                                {
                                    ProceedEwcDeskPicker(proceed, entityDetails);
                                });
                                PopupNavigation.Instance.PushAsync(page);
                            });
                        }
                        else
                        {
                            var page = new EwcDeskPicker(pickerList, _cubeAllocated, MyFavoriteDesks, (proceed, entityDetails) =>
                            {
                                ProceedEwcDeskPicker(proceed, entityDetails);
                            });
                            PopupNavigation.Instance.PushAsync(page);
                        }
                    }
                    catch (Exception ex)
                    {
                        AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                });
            }
        }
        /// <summary>
        /// The callback delivers the whole edited collection, which replaces EwcCubicNumberList.
        /// The favourite button is then re-enabled only when EWC is off.
        /// </summary>
        private void ProceedEwcDeskPicker(bool proceed, ObservableCollection<EntityDetails> entityDetails)
        {
            if (proceed)
            {
                DefaultValueSet();
                AdjustBrightnessButtons(-1, BrightnessButtons);
                AdjustColorButtons(-1, ColorButtons);
                OnEwcCubicleSelectedCommandAction(entityDetails);
                IsFavoriteEnabled = !EwcEnabled;
            }
        }
        public ICommand FavoriteCommand { get; private set; }
        public ICommand SaveExtendedWorkspaceCommand { get; private set; }
        #region Public contructors

        /// <summary>
        /// Starts every list empty so the Count checks in the dropdown commands never see null
        /// before the first load. The labels start as generic placeholders.
        /// </summary>
        public OthersDeskControlViewModel(INavigationService navigationService, IEwcServices eWCServices) : base(navigationService, eWCServices)
        {
            WorkspaceList = new ObservableCollection<EntityDetails>();
            CubicleList = new ObservableCollection<EntityDetails>();
            FloorList = new ObservableCollection<EntityDetails>();
            EwcCubicNumberList = new ObservableCollection<EntityDetails>();

            FloorLabel = AppResources.DeskControlFloor;
            WorkspaceLabel = AppResources.DeskControlWorkspace;
            CubicleLabel = AppResources.Desk;
            ExtendedDeskLabel = AppResources.SelectDesks;

            _ewcObject.ExtendedWorkspaceDeskDetails = new List<ExtendedEwc>();
            BrightnessButtons = CoreAppData.GetBrightnessButtons();
            ColorButtons = GetColorButtons();
            #region Command bindings
            SaveExtendedWorkspaceCommand = new Command(async (x) => await SaveExtendedWorkspaceAction());
            TemparatureCommand = new Command(x => ChangeCommandAction());
            ModifyLightLevelCommand = new Command(x => ChangeLightAction(EwcType.LightLevel));
            ModifyLightColorCommand = new Command(x => ChangeLightAction(EwcType.LightColor));
            // The light buttons and the favourite command are disabled whenever CanNavigate is
            // false, which the two actions set while they run.
            LightButtonCommand = new DelegateCommand<LightButtons>(x => LightButtonAction(x)).ObservesCanExecute(() => CanNavigate);
            FavoriteCommand = new DelegateCommand(async () => await FavoriteDeskAction()).ObservesCanExecute(() => CanNavigate);
            #endregion
        }
        #endregion

        #region Rest requests
        /// <summary>
        /// Loads the building's floors. With no internet it clears IsBusy and alerts, because
        /// OnNavigatedTo set IsBusy to true before starting this call.
        /// </summary>
        public async Task GetBuildingFloors()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                IsBusy = false;
                CoreAppData.GetInstance.NoConnectivityAlert();
                return;
            }
            IsBusy = true;
            try
            {
                var result = await _eWCServices.GetWorkspaceEntity();
                // A non-empty result replaces all four lists, because a new floor set invalidates
                // any loaded workspaces and desks. An empty result only resets the labels and
                // keeps the old lists.
                if (result != null && result._EntityDetails.Count > 0)
                {
                    FloorList = new ObservableCollection<EntityDetails>();
                    WorkspaceList = new ObservableCollection<EntityDetails>();
                    CubicleList = new ObservableCollection<EntityDetails>();
                    EwcCubicNumberList = new ObservableCollection<EntityDetails>();
                    ExtractFloors(result);
                }
                else
                {
                    FloorLabel = AppResources.DeskControlFloor;
                    WorkspaceLabel = AppResources.DeskControlWorkspace;
                    CubicleLabel = AppResources.Desk;
                }
                // Continues the automatic allocation chain when ExtractFloors found the allocated
                // floor.
                if (_isDeskAllocated && _proxyModel != null)
                {
                    OnFloorSelectedCommandAction(_proxyModel);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Adds each floor except the one whose name equals AppResources.GR. That skipped floor can
        /// still become _proxyModel if its id matches the allocated floor.
        /// </summary>
        private void ExtractFloors(Entity result)
        {
            foreach (EntityDetails entity in result._EntityDetails)
            {
                if (entity.EntityName != AppResources.GR)
                {
                    FloorList.Add(entity);
                }
                if (_isDeskAllocated && entity.EntityID == _floorAllocated)
                {
                    _proxyModel = entity;
                }
            }
        }
        /// <summary>
        /// Loads the workspaces under the given floor id. Unlike GetBuildingFloors, it doesn't
        /// reset IsBusy when offline.
        /// </summary>
        public async Task GetWorkspaceEntities(string entityID, string entityType = "workspace")
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
                return;
            }
            IsBusy = true;
            try
            {
                var result = await _eWCServices.GetEntityByWorkspace(entityID, entityType);
                // Clears workspaces and both desk lists, then refills the workspaces. The desks
                // stay empty until a workspace is chosen.
                if (result != null && result._EntityDetails.Count > 0)
                {
                    WorkspaceList = new ObservableCollection<EntityDetails>();
                    CubicleList = new ObservableCollection<EntityDetails>();
                    EwcCubicNumberList = new ObservableCollection<EntityDetails>();
                    ExtractWorkspaces(result);
                }
                else
                {
                    WorkspaceLabel = AppResources.DeskControlWorkspace;
                    CubicleLabel = AppResources.Desk;
                }
                if (_isDeskAllocated && _proxyModel != null)
                {
                    OnWorkspaceSelectedCommandAction(_proxyModel);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Keeps every workspace. The allocated one is found by name (_workspaceAllocated), not by
        /// id.
        /// </summary>
        private void ExtractWorkspaces(Entity result)
        {
            foreach (EntityDetails entity in result._EntityDetails)
            {
                WorkspaceList.Add(entity);
                if (_isDeskAllocated && entity.EntityName == _workspaceAllocated)
                {
                    _proxyModel = entity;
                }
            }
        }
        /// <summary>
        /// Loads the desks under the given workspace id into both the single-select list and the
        /// multi-select copy.
        /// </summary>
        public async Task GetCubicleEntities(string entityID, string entityType = "desk")
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
                return;
            }
            IsBusy = true;
            try
            {
                var result = await _eWCServices.GetEntityByWorkspace(entityID, entityType);
                if (result != null && result._EntityDetails.Count > 0)
                {
                    CubicleList = new ObservableCollection<EntityDetails>();
                    EwcCubicNumberList = new ObservableCollection<EntityDetails>();
                    ExtractCubicles(result);
                    // Saved EWC state is restored only for the workspace it was saved for (the
                    // first saved desk's WorkspaceId) and only in light-control mode. Any other
                    // workspace switches EWC off.
                    if (_ewcObject.ExtendedWorkspaceDeskDetails.Count > 0)
                    {
                        EwcEnabled = ((_workspaceSelectedEntityId == _ewcObject.ExtendedWorkspaceDeskDetails[0].WorkspaceId) ? _ewcObject.IsExtendedWorkspaceEnabled : false) && _isLightControl;
                    }
                    // Seeds the multi-desk selection with the current desk. MarkEwcDeskList adds
                    // the saved EWC desks for this workspace.
                    MarkEwcDeskList(new HashSet<string>()
                    {
                        _cubeAllocated
                    });
                }
                else
                {
                    CubicleLabel = AppResources.Desk;
                }
                if (_isDeskAllocated && _proxyModel != null)
                {
                    OnCubicleSelectedCommandAction(_proxyModel);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Each desk goes into CubicleList as is and into EwcCubicNumberList as a new copy,
        /// pre-selected when its name matches the current desk.
        /// </summary>
        private void ExtractCubicles(Entity result)
        {
            foreach (var entity in result._EntityDetails)
            {
                CubicleList.Add(entity);
                EwcCubicNumberList.Add(new EntityDetails
                {
                    EntityID = entity.EntityID,
                    EntityName = entity.EntityName,
                    IsSelected = entity.EntityName == _cubeAllocated
                });
                if (_isDeskAllocated && entity.EntityName == _cubeAllocated)
                {
                    _proxyModel = entity;
                }
            }
        }
        #endregion
        #region  Command methods
        /// <summary>
        /// Copies the current floor, workspace, desk labels and temperature into _ewcObject and
        /// records Temperature as the pending action. Nothing is sent until the save command runs.
        /// </summary>
        public void ChangeCommandAction()
        {
            if (_ewcObject == null || IsBusy)
            {
                return;
            }
            _ewcObject.EntityFloorName = FloorLabel;
            _ewcObject.CubicNumber = CubicleLabel;
            _ewcObject.WorkspaceName = WorkspaceLabel;
            _ewcObject.ACLevel = TemperatureValue.ToString();
            selectedActionType = EwcType.Temperature;
            BrightnessSlected = true;
        }
        /// <summary>
        /// Records both light values on every change, truncated to whole numbers. For example, a
        /// LightLevel of 60.7 becomes "60" and a LightColorK of 3787.5 becomes "3787".
        /// </summary>
        public void ChangeLightAction(EwcType actionType)
        {
            if (_ewcObject == null || IsBusy)
            {
                return;
            }
            _ewcObject.EntityFloorName = FloorLabel;
            _ewcObject.CubicNumber = CubicleLabel;
            _ewcObject.WorkspaceName = WorkspaceLabel;
            _ewcObject.LightLevelElement = ((int)LightLevel).ToString();
            _ewcObject.LightColorElement = ((int)LightColorK).ToString();
            if (actionType == EwcType.LightColor)
            {
                // Only the button row for the changed dimension is re-highlighted.
                AdjustColorButtons(LightColorK, ColorButtons);
            }
            else if (actionType == EwcType.LightLevel)
            {
                AdjustBrightnessButtons((int)LightLevel, BrightnessButtons);
            }
            _ewcObject.IsExtendedWorkspaceEnabled = EwcEnabled;
            BrightnessSlected = true;
            selectedActionType = actionType;
            // With EWC on, the desk list in the request is rebuilt from the desks currently
            // selected.
            if (EwcEnabled)
            {
                _ewcObject = AppendPostEwcPost(_ewcObject);
            }
        }
        /// <summary>
        /// Buttons 0–3 set brightness presets and 4–7 set colour presets. Any other id leaves the
        /// values unchanged but still records a change, with the type decided by the id &lt; 4
        /// test.
        /// </summary>
        private void LightButtonAction(LightButtons btn)
        {
            // Disables the light buttons through the ObservesCanExecute binding while the change
            // is applied.
            CanNavigate = false;
            switch (btn.Id)
            {
                case 0:
                    LightLevel = 0;
                    break;
                case 1:
                    LightLevel = 33.5;
                    break;
                case 2:
                    LightLevel = 60.7;
                    break;
                case 3:
                    LightLevel = 95.0;
                    break;
                case 4:
                    LightColorK = 2600;
                    break;
                case 5:
                    LightColorK = 3272;
                    break;
                case 6:
                    LightColorK = 3787.5;
                    break;
                case 7:
                    LightColorK = 4500;
                    break;
                default:
                    break;
            }
            if (btn.Id < 4)
            {
                ChangeLightAction(EwcType.LightLevel);
            }
            else
            {
                ChangeLightAction(EwcType.LightColor);
            }
            CanNavigate = true;
        }
        /// <summary>
        /// Replaces the request's desk list with one entry per selected desk in EwcCubicNumberList.
        /// Each entry is tagged with the building, the current floor and workspace ids, and the
        /// stored e-mail, which falls back to CoreAppData.EmailId when no preference is saved. The
        /// object passed in is changed and returned.
        /// </summary>
        private EwcPostModel AppendPostEwcPost(EwcPostModel eWCObject)
        {
            var extendedWorkspaceDeskDetails = new List<ExtendedEwc>();
            var id = Preferences.Get("EmailID", CoreAppData.EmailId);
            foreach (var entity in EwcCubicNumberList)
            {
                if (entity.IsSelected)
                {
                    extendedWorkspaceDeskDetails.Add(
                        new ExtendedEwc
                        {
                            BuildingId = CoreAppData.BuildingId,
                            DeskId = entity.EntityID,
                            DeskName = entity.EntityName,
                            EwcUserMailId = id,
                            EwcUserWwId = eWCObject.Wwid,
                            FloorId = _floorSelectedEntityId,
                            WorkspaceId = _workspaceSelectedEntityId
                        }
                    );
                }
            }
            eWCObject.ExtendedWorkspaceDeskDetails = extendedWorkspaceDeskDetails;
            return eWCObject;
        }
        /// <summary>
        /// Resets the workspace and desk labels and hides the controls until a desk is chosen
        /// again. It highlights the floor, then loads its workspaces on the thread pool without
        /// waiting for them.
        /// </summary>
        public void OnFloorSelectedCommandAction(EntityDetails model)
        {
            FloorLabel = model.EntityName;
            _floorSelectedEntityId = model.EntityID;
            WorkspaceLabel = AppResources.DeskControlWorkspace;
            CubicleLabel = AppResources.Desk;
            AreLightSliderVisible = IsTemperatureButtonVisible = false;
            IsPromptVisible = true;
            AdditionalTravelColorChanger(FloorList, model.EntityID);
            Task.Run(async () => await GetWorkspaceEntities(model.EntityID.ToString(), "workspace"));
        }
        /// <summary>
        /// The workspace-level counterpart: it resets only the desk label and starts loading that
        /// workspace's desks without waiting.
        /// </summary>
        public void OnWorkspaceSelectedCommandAction(EntityDetails model)
        {
            try
            {
                WorkspaceLabel = model.EntityName;
                _workspaceSelectedEntityId = model.EntityID;
                CubicleLabel = AppResources.Desk;
                AreLightSliderVisible = IsTemperatureButtonVisible = false;
                IsPromptVisible = true;
                AdditionalTravelColorChanger(WorkspaceList, model.EntityID);
                Task.Run(async () => await GetCubicleEntities(model.EntityID.ToString(), "desk"));
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Shows the light sliders in light-control mode and the temperature button otherwise. It
        /// highlights the desk and updates its favourite state.
        /// </summary>
        public void OnCubicleSelectedCommandAction(EntityDetails model)
        {
            CubicleLabel = model.EntityName;
            _deskSelectedEntityId = model.EntityID;
            AreLightSliderVisible = _isLightControl;
            IsTemperatureButtonVisible = !_isLightControl;
            IsPromptVisible = false;
            AdditionalTravelColorChanger(CubicleList, model.EntityID);
            MarkDeskIsFav(model.EntityName);
            // Reaching a desk ends the automatic allocation chain, so later manual picks aren't
            // redirected to the allocated desk.
            if (_isDeskAllocated)
            {
                _isDeskAllocated = false;
                _proxyModel = null;
            }
        }
        /// <summary>
        /// An empty collection leaves the label as it was. A non-empty one rebuilds the label from
        /// the desks marked selected in it.
        /// </summary>
        public void OnEwcCubicleSelectedCommandAction(ObservableCollection<EntityDetails> selectedDesks)
        {

            if (selectedDesks.Count > 0)
            {
                BuildEwcDeskLabel(selectedDesks);
            }
            EwcCubicNumberList = new ObservableCollection<EntityDetails>(selectedDesks);
            AreLightSliderVisible = _isLightControl;
            IsTemperatureButtonVisible = !_isLightControl;
            IsPromptVisible = false;
        }
        /// <summary>
        /// Makes the newly picked desk selected and deselects the previously picked one, leaving
        /// other selections alone. For example, with A previously picked and C also selected,
        /// picking B gives {B, C}.
        /// </summary>
        private void EwcCubeSetup(EntityDetails model)
        {
            var hashSelection = new HashSet<string>();
            var temp = _cubeAllocated;
            ExtendedDeskLabel = _cubeAllocated = model.EntityName;
            foreach (var item in EwcCubicNumberList)
            {
                if (item.EntityName == _cubeAllocated)
                {
                    item.IsSelected = true;
                }
                else if (item.EntityName == temp)
                {
                    item.IsSelected = false;
                }
                if (item.IsSelected)
                {
                    hashSelection.Add(item.EntityName);
                }
            }
            MarkEwcDeskList(hashSelection);
        }
        /// <summary>
        /// Adds the saved EWC desks when they belong to the current workspace. Each desk's
        /// IsSelected is then set exactly to membership in the set, so desks outside it are
        /// deselected.
        /// </summary>
        private void MarkEwcDeskList(HashSet<string> deskKvp)
        {
            StringBuilder sb = new StringBuilder();
            if (_ewcObject.ExtendedWorkspaceDeskDetails.Count > 0 && _workspaceSelectedEntityId == _ewcObject.ExtendedWorkspaceDeskDetails[0].WorkspaceId)
            {
                _ewcObject.ExtendedWorkspaceDeskDetails.ForEach((x) =>
                {
                    if (!deskKvp.Contains(x.DeskName))
                    {
                        deskKvp.Add(x.DeskName);
                    }
                });
            }
            int count = 0;
            foreach (var item in EwcCubicNumberList)
            {
                // The label lists the selected names in list order, joined by ", ". For example,
                // with D1, D2 and D3 where D1 and D3 are selected, it reads "D1, D3". With none
                // selected, the placeholder is shown.
                item.IsSelected = deskKvp.Contains(item.EntityName);
                if (item.IsSelected)
                {
                    count++;
                    if (count > 1)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(item.EntityName);
                }
            }
            var extendedDesk = sb.ToString();
            ExtendedDeskLabel = string.IsNullOrEmpty(extendedDesk) ? AppResources.SelectDesks : extendedDesk;
        }
        /// <summary>
        /// Builds the label from the selected entries, but lists at most ten names. With twelve
        /// selected, the loop stops at the eleventh, so only the first ten appear.
        /// </summary>
        private void BuildEwcDeskLabel(ObservableCollection<EntityDetails> entities)
        {
            StringBuilder sb = new StringBuilder();
            int totalSelect = 0;
            for (int i = 0; i < entities.Count; i++)
            {
                if (entities[i].IsSelected)
                {
                    totalSelect++;
                    if (totalSelect > 10)
                    {
                        break;
                    }
                    if (totalSelect > 1)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(entities[i].EntityName);
                }
            }
            var extendedDesk = sb.ToString();
            ExtendedDeskLabel = string.IsNullOrEmpty(extendedDesk) ? AppResources.SelectDesks : extendedDesk;
        }
        /// <summary>
        /// Single-select highlight: only entries whose id equals selectedEntityID end up selected,
        /// and all others are cleared.
        /// </summary>
        public void AdditionalTravelColorChanger(ObservableCollection<EntityDetails> selectedList, int selectedEntityID)
        {
            try
            {
                foreach (var obj in selectedList)
                {
                    if (obj.EntityID == selectedEntityID)
                    {
                        obj.IsSelected = true;
                    }
                    else
                    {
                        obj.IsSelected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Control values a newly chosen floor, workspace or desk starts from: 20 degrees,
        /// brightness 0 and colour 2600.
        /// </summary>
        private void DefaultValueSet()
        {
            TemperatureValue = 20f;
            LightLevel = 0.0;
            LightColorK = 2600.0;
            IsFavoriteEnabled = true;
            DeskSelectPrompt = _isLightControl ? AppResources.DeskLightSelectPrompt : AppResources.DeskACSelectPrompt;
        }
        /// <summary>
        /// Shows the gray button for desks in the saved EWC list. In light-control mode outside
        /// edit mode, the current EWC flag decides the gray button and the favourite button state
        /// instead.
        /// </summary>
        private void MarkDeskIsFav(string cubeName)
		{
            IsFavorite = CheckAlreadyFavorite(cubeName);
            IsGrayBtnVisible = DeskIsEWC(cubeName);
            if (_isLightControl && !IsEditFav)
            {
                IsFavoriteEnabled = !EwcEnabled;
                IsGrayBtnVisible = EwcEnabled;
            }
        }
        /// <summary>
        /// Returns -1 when the desk isn't a favourite. RemoveFavoriteDeskAction treats 0
        /// separately.
        /// </summary>
        private int GetFavDeskId(string cubeName)
        {
            if (MyFavoriteDesks.ContainsKey(cubeName))
            {
                return MyFavoriteDesks[cubeName];
            }
            return -1;
        }
        /// <summary>
        /// Refuses EWC desks and the IsTrairigaDefault case with a toast. Otherwise it flips
        /// IsFavorite first and then calls the save or remove request, and those requests set the
        /// flag back when they fail.
        /// </summary>
        private async Task FavoriteDeskAction()
        {
            if (!IsFavoriteEnabled)
            {
                return;
            }
            if (DeskIsEWC(CubicleLabel))
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.DeskIsExtendedWorkspace);
                return;
            }
            if (ParkAndRideAppData.GetInstance.IsTrairigaDefault)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.DeskIsDefault);
                return;
            }
            CanNavigate = false;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                IsBusy = true;
                try
                {
                    // Setting IsFavorite to true here also switches EWC off through its setter.
                    IsFavorite = !IsFavorite;
                    if (IsFavorite)
                    {
                        await SaveFavoriteDeskAction();
                    }
                    else
                    {
                        await RemoveFavoriteDeskAction();
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    CanNavigate = true;
                    IsFavorite = false;
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
            CanNavigate = true;
        }

        /// <summary>
        /// Sends a save request for the current desk. In edit mode it carries the edited
        /// favourite's map id, otherwise -1.
        /// </summary>
        private async Task SaveFavoriteDeskAction()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
                return;
            }
            IsBusy = true;
            try
            {
                var favDeskPost = new FavDeskPost
                {
                    BuildingId = CoreAppData.BuildingId,
                    CubicNumber = CubicleLabel,
                    DeskLocationMapId = IsEditFav ? _editFavMapId : -1,
                    EmailId = Preferences.Get("EmailID", CoreAppData.EmailId),
                    EntityFloorName = FloorLabel,
                    WorkspaceName = WorkspaceLabel,
                    Wwid = CoreAppData.UserID
                };
                // Checks the dictionary, not IsFavorite, so the flip done by the caller doesn't
                // trigger this. A desk already stored is refused and the flag is reverted.
                if (CheckAlreadyFavorite(favDeskPost.CubicNumber))
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.DeskAlreadyFavorite);
                    IsFavorite = false;
                    return;
                }
                var result = await _eWCServices.SaveFavoriteDeskLocation(favDeskPost);
                // A BadRequest response is shown as the "already three favourites" message. Any
                // other failure code shows the generic add failure.
                if (result.Code == HttpResponseCode.Instance.Success)
                {
                    SaveFavDeskSuccess(favDeskPost, result);
                }
                else if (result.Code == HttpResponseCode.Instance.BadRequest)
                {
                    IsFavorite = false;
                    CoreAppData.GetInstance.InvokeToast(AppResources.AlreadyThreeFavAdded);
                }
                else
                {
                    IsFavorite = false;
                    CoreAppData.GetInstance.InvokeToast(AppResources.AddFavDeskFail);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                CanNavigate = true;
                IsFavorite = false;
                CoreAppData.GetInstance.InvokeToast(AppResources.AddFavDeskFail);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// In edit mode, drops the dictionary entry that holds the old map id (a default pair with
        /// a null Key means none was found) and adopts the id returned by the server. The current
        /// desk is then stored under that returned id.
        /// </summary>
        private void SaveFavDeskSuccess(FavDeskPost postObj, FavDeskPost res)
        {
            if (IsEditFav)
            {
                var temp = MyFavoriteDesks.FirstOrDefault(x => x.Value == _editFavMapId);
                if (temp.Key != null)
                {
                    MyFavoriteDesks.Remove(temp.Key);
                }
                _editFavMapId = res.Data.DeskLocationMapId;
            }
            MyFavoriteDesks[CubicleLabel] = res.Data.DeskLocationMapId;
            CoreAppData.GetInstance.GenericAlert(string.Empty, postObj.CubicNumber + " " + AppResources.AddedAsFavDesk);
        }
        /// <summary>
        /// Map id 0 marks an allocated desk that can't be removed. In edit mode, only the favourite
        /// being edited may be removed, and any other desk keeps its favourite flag.
        /// </summary>
        private async Task RemoveFavoriteDeskAction()
        {
            int deskLocationMapId = GetFavDeskId(CubicleLabel);
            if (deskLocationMapId == 0)
            {
                IsFavorite = true;
                CoreAppData.GetInstance.InvokeToast(AppResources.CantRemoveAllocatedDesk);
                return;
            }
            if (IsEditFav && deskLocationMapId != _editFavMapId)
            {
                IsFavorite = true;
                CoreAppData.GetInstance.InvokeToast(CubicleLabel + " " + AppResources.IsAlreadyFavDesk);
                return;
            }
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                IsBusy = true;
                try
                {
                    DeskMap deskMap = new DeskMap
                    {
                        DeskLocationMapId = deskLocationMapId
                    };
                    var result = await _eWCServices.DeleteFavoriteDeskLocation(deskMap);
                    if (result.Code == HttpResponseCode.Instance.Success)
                    {
                        IsFavorite = false;
                        // On success the desk leaves the dictionary, and in edit mode the edited
                        // map id is cleared to -1.
                        MyFavoriteDesks.Remove(CubicleLabel);
                        if (IsEditFav)
                        {
                            _editFavMapId = -1;
                        }
                        CoreAppData.GetInstance.GenericAlert(string.Empty, CubicleLabel + " " + AppResources.RemovedFromFav);
                    }
                    else
                    {
                        IsFavorite = true;
                        CoreAppData.GetInstance.InvokeToast(AppResources.RemoveFavFail);
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    CanNavigate = true;
                    IsFavorite = true;
                    CoreAppData.GetInstance.InvokeToast(AppResources.RemoveFavFail);
                }
                finally
                {
                    IsBusy = false;
                }
                return;
            }
            CoreAppData.GetInstance.NoConnectivityAlert();
        }
        /// <summary>
        /// Always returns false under IsTrairigaDefault, so no desk shows as favourite there.
        /// </summary>
        private bool CheckAlreadyFavorite(string favDesk)
        {
            if(ParkAndRideAppData.GetInstance.IsTrairigaDefault)
            {
                return false;
            }
            return MyFavoriteDesks.ContainsKey(favDesk);
        }
        /// <summary>
        /// Matches by desk name against the saved EWC desk list. It returns false when no request
        /// object or list exists.
        /// </summary>
        private bool DeskIsEWC(string deskName)
        {
            if(_ewcObject == null || _ewcObject.ExtendedWorkspaceDeskDetails == null)
            {
                return false;
            }
            var res = _ewcObject.ExtendedWorkspaceDeskDetails.FirstOrDefault(x => x.DeskName == deskName);
            return res != null;
        }
        #endregion
        #region Overrides

        /// <summary>
        /// When true, navigation to this page skips all setup and data loading.
        /// </summary>
        public bool DontExecute { get; set; }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (DontExecute)
            {
                return;
            }
            // Busy stays set until the floor load started at the end finishes.
            IsBusy = true;
            MainView = false;
            bool isNewEWCEnabled = false;
            if (parameters.ContainsKey("IsNewEwcEnabled"))
            {
                isNewEWCEnabled = (bool)parameters["IsNewEwcEnabled"];
            }
            // The EWC object is read before IsLightControl, but this is safe because
            // ExtractEwcObject doesn't depend on the light-control flag.
            if (parameters.ContainsKey("EwcObject"))
            {
                ExtractEwcObject(parameters, isNewEWCEnabled);
            }
            if (parameters.ContainsKey("IsBrightnessEnabled"))
            {
                IsBrightSliderVisible = (bool)parameters["IsBrightnessEnabled"];
            }
            if (parameters.ContainsKey("IsColorEnabled"))
            {
                IsColorSliderVisible = (bool)parameters["IsColorEnabled"];
            }
            if (parameters.ContainsKey("DeskAllocated"))
            {
                _isDeskAllocated = (bool)parameters["DeskAllocated"];
                // When a desk is allocated, FloorAllocated, WorkspaceAllocated and CubeAllocated
                // are cast directly, so they are expected to be present with these types.
                if (_isDeskAllocated)
                {
                    _floorAllocated = (int)parameters["FloorAllocated"];
                    _workspaceAllocated = (string)parameters["WorkspaceAllocated"];
                    _cubeAllocated = (string)parameters["CubeAllocated"];
                }
            }
            if (parameters.ContainsKey("IsLightControl"))
            {
                _isLightControl = (bool)parameters["IsLightControl"];
            }
            if (!IsEditFav)
            {
                DeskSelectPrompt = _isLightControl ? AppResources.DeskLightSelectPrompt : AppResources.DeskACSelectPrompt;
            }
            // Merges the passed favourites into the dictionary. A repeated desk name keeps the
            // last map id.
            if (parameters.ContainsKey("UserFavDeskList"))
            {
                UserFavDeskList = (List<EwcModel>)parameters["UserFavDeskList"];
                foreach (EwcModel ewcModel in UserFavDeskList)
                {
                    MyFavoriteDesks[ewcModel.CubicNumber] = ewcModel.DeskLocationMapId;
                }
            }
            // Starts the floor → workspace → desk chain on the thread pool without waiting for it.
            Task.Run(() => GetBuildingFloors());
        }
        /// <summary>
        /// In new-EWC mode, takes only the enabled flag and a copy of the saved desk list into the
        /// existing request. Otherwise it enters favourite-edit mode: it copies the whole object,
        /// remembers its map id and hides the EWC stack.
        /// </summary>
        private void ExtractEwcObject(NavigationParameters parameters, bool isNewEWCEnabled)
        {
            EwcPostModel ewcObject = (EwcPostModel)parameters["EwcObject"];

            if (isNewEWCEnabled && _ewcObject != null)
            {
                IsEWCStackVisible = true;
                _ewcObject.IsExtendedWorkspaceEnabled = ewcObject.IsExtendedWorkspaceEnabled;
                _ewcObject.ExtendedWorkspaceDeskDetails = new List<ExtendedEwc>(ewcObject.ExtendedWorkspaceDeskDetails);
            }
            else
            {
                IsEditFav = true;
                IsEWCStackVisible = false;
                _ewcObject = new EwcPostModel(ewcObject);
                _editFavMapId = _ewcObject.DeskLocationMapId;
                // Restores the saved values on the main thread. The values are parsed with the
                // invariant culture, so "22.5" always reads as 22.5 regardless of device locale.
                // Empty values keep the current settings.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!string.IsNullOrEmpty(_ewcObject.ACLevel))
                    {
                        TemperatureValue = float.Parse(_ewcObject.ACLevel, CultureInfo.InvariantCulture.NumberFormat);
                    }
                    if (!string.IsNullOrEmpty(_ewcObject.LightLevelElement))
                    {
                        LightLevel = double.Parse(_ewcObject.LightLevelElement, CultureInfo.InvariantCulture.NumberFormat);
                        AdjustBrightnessButtons(LightLevel, BrightnessButtons);
                    }
                    if (!string.IsNullOrEmpty(_ewcObject.LightColorElement))
                    {
                        LightColorK = double.Parse(_ewcObject.LightColorElement, CultureInfo.InvariantCulture.NumberFormat);
                        AdjustColorButtons(LightColorK, ColorButtons);
                    }
                });
            }
        }
        /// <summary>
        /// Posts the last recorded change with the shared request and then navigates back. The
        /// IsBusy check blocks a second submission while the first is still in progress.
        /// </summary>
        private async Task SaveExtendedWorkspaceAction()
        {
            if (BrightnessSlected)
            {
                if (IsBusy) return;
                IsBusy = true;
                await PostEwcChange(selectedActionType, _ewcObject);
                await NavigationService.GoBackAsync();
                IsBusy = false;
            }
            else if (_isLightControl)
            {
                CoreAppData.GetInstance.InvokeToast("Select any brightness settings");
            }
            else
            {
                CoreAppData.GetInstance.InvokeToast("Select any air condition settings");
            }
        }
        #endregion
    }
}
