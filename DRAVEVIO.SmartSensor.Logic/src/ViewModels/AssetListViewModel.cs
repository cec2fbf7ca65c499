/*
 * Drives the asset list page: it keeps a cached list of all assets of the signed-in organization
 * and derives from it the visible, name-sorted Assets list and the group and type menus with
 * per-entry counts. The cache is filled by UpdateAllAsync or by the repository's Initialize event,
 * then patched by later repository events, transfer messages, sensor scan results and sync
 * callbacks. Each filter input (search text, group, type and the side-menu filter) is stored in a
 * field and triggers UpdateAssets, which reapplies every filter from the cache. OnCreate registers
 * the callbacks and listeners that OnDestroy removes, while OnStart and OnStop start and stop the
 * clock check and sensor scanning. Synchronization runs only with network and no measurement load
 * in progress, and it reports its progress to a popup through the sync callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;
using Device = DRAVEVIO.Connectivity.SDK.Core.Model.Device;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// The view model is its own callback for the sensor scan use case and the sync engine, so scan
    /// and sync events arrive in the public On... methods below.
    /// </summary>
    public class AssetListViewModel : PageBaseViewModel, ScanSensorsUseCase.ICallback, ISyncEngineCallback
    {
        /// <summary>
        /// Group id of the "All assets" menu entry. UpdateAssets and UpdateAssetTypes skip the
        /// group filter while the selection equals it.
        /// </summary>
        private const int AllAssetGroupID = -1;
        /// <summary>
        /// Group id of the "My assets" menu entry, and the default selection for private
        /// organizations, which get no "All assets" entry.
        /// </summary>
        private const int MyAssetGroupID = 0;

        private readonly AssetRepository _assetRepo = new AssetRepository();
        private readonly AssetTypeRepository _assetTypeRepo = new AssetTypeRepository();
        private readonly AssetGroupRepository _assetGroupRepo = new AssetGroupRepository();
        private readonly ScanSensorsUseCase _scanSensorUseCase;
        private readonly CheckTimeUseCase _checkTimeUseCase;
        private readonly MaintainPictureCacheUseCase _maintainPictureCacheUseCase;

        /// <summary>
        /// Readonly and initialized to true, so OnCreate synchronizes whenever the network is up
        /// and the page was not opened from a notification.
        /// </summary>
        private readonly bool _refreshMasterData = true;

        /// <summary>
        /// Rows of the sync popup. OnSyncProcessStart clears it, and OnSyncJobEvent adds or updates
        /// one row per change log on the main thread.
        /// </summary>
        private readonly ObservableCollection<ISyncPopupItemModel> _syncPopupItems = new ObservableCollection<ISyncPopupItemModel>();
        /// <summary>
        /// Set when a sync starts and cleared once it finishes. OnPause uses it to disable auto
        /// hiding of a popup that is still open.
        /// </summary>
        private ISyncPopup _syncPopup;
        /// <summary>
        /// Set when the network comes back. OnStart then runs the sync that was missed while the
        /// page was inactive, and OnSyncProcessStart resets it.
        /// </summary>
        private bool _syncRequired;
        
        /// <summary>
        /// Filtered, name-sorted view of _allAssets. UpdateAssets rebuilds it, and Remove events
        /// trim it directly.
        /// </summary>
        public ObservableCollection<AssetExtendedResponse> Assets { get; }

        public ObservableCollection<IPopupMenuItem> AssetTypes { get; }

        public ObservableCollection<IPopupMenuItem> AssetGroups { get; }

        public ObservableCollection<IMenuItemModel> MenuItems { get; }

        /// <summary>
        /// Unfiltered cache of the organization's assets. It is null until the first load, and
        /// every filter, count and scan update reads from it.
        /// </summary>
        private IList<AssetExtendedResponse> _allAssets;
        /// <summary>
        /// True when assets exist but the current filters match none of them.
        /// </summary>
        public bool ShowNoResult
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// True when the cache holds no asset at all. It takes precedence over ShowNoResult.
        /// </summary>
        public bool ShowNoAssets
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }
        
        public bool ShowAssetList
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// True whenever the side-menu filter is anything other than All assets.
        /// </summary>
        public bool IsFilterItemSelected
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        private string _filterInput;

        /// <summary>
        /// Unknown means no type filter. It is also the id of the "All asset types" menu entry.
        /// </summary>
        private AssetTypeId _selectedAssetTypeId = AssetTypeId.Unknown;

        /// <summary>
        /// Null until UpdateAssetGroups picks a default. The value -1 disables the group filter.
        /// </summary>
        private int? _selectedAssetGroupId;

        /// <summary>
        /// Null until UpdateAllAsync defaults it to AllAssets. UpdateAssets and
        /// AdjustScanningStatus both compare against it.
        /// </summary>
        private MenuFilterAction? _selectedMenuAction;

        private Parameters _parameters;

        /// <summary>
        /// Creates the use cases and the empty bound collections, and maps each view command name
        /// to a handler. Nothing is loaded here; loading starts in OnCreate.
        /// </summary>
        public AssetListViewModel()
        {
            _checkTimeUseCase = CheckTimeUseCase.Resolve(ApiInvoker, Navigation, Popup, Localization);
            _scanSensorUseCase = new ScanSensorsUseCase();
            _maintainPictureCacheUseCase = new MaintainPictureCacheUseCase();
            Assets = new ObservableCollection<AssetExtendedResponse>();
            AssetGroups = new ObservableCollection<IPopupMenuItem>();
            AssetTypes = new ObservableCollection<IPopupMenuItem>();
            MenuItems = new ObservableCollection<IMenuItemModel>();           

            // The list is visible from the start, and the empty-state flags begin false.
            ShowAssetList = true;

            Commands["OpenHamburgerMenu"] = new Command(CmdOpenHamburgerMenu);
            Commands["OnAssetGroupItemSelected"] = new Command<IPopupMenuItem>(CmdSelectAssetGroupItem);
            Commands["OnFilterItemSelected"] = new Command<IMenuItemModel>(CmdSelectFilterItem);
            Commands["OnSearchInputChanged"] = new Command<string>(CmdChangeSearchInput);
            Commands["OnAssetTypeSelected"] = new Command<IPopupMenuItem>(CmdSelectAssetType);
            Commands["OnAddNewAssetClicked"] = new Command(CmdAddNewAsset);
            Commands["RefreshMasterData"] = new Command(CmdRefreshMasterData);
            Commands["OpenDasboard"] = new Command<AssetExtendedResponse>(CmdOpenDasboard);
            Commands["ZoomImage"] = new Command<AssetExtendedResponse>(CmdShowFullSizePic);
        }

        /// <summary>
        /// Registers for transfer messages, sync events, network availability and repository
        /// changes, and fills the static filter menu. It then either starts a sync, after which the
        /// list fills through repository events or OnSyncProcessFinish, or it loads from the local
        /// store directly.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            MessagingUtils.Subscribe<AssetExtendedResponse>(this, "TransferAssetDone", OnTransferAssetDone);

            _parameters = navigationData as Parameters;

            SyncEngine.SetSyncEngineCallback(this);
            Connectivity.SetNetworkAvailableListener(OnNetworkConnectionAvailable);

            // The subscription must precede any load. An Initialize event builds _allAssets,
            // and later events keep it current.
            _assetRepo.Modified += OnAssetRepositoryModified;

            // Filter items are appended once here. A second call would add a duplicate set.
            UpdateFilterItems();

            // A launch from a notification skips the sync, so the page loads the stored data
            // directly.
            if (_refreshMasterData && Connectivity.IsNetworkAvailable() && _parameters?.IsLaunchedByNotification != true)
            {
                PerformSynchronization();
            }
            else
            {
                await UpdateAllAsync();
            }
        }

        /// <summary>
        /// Runs each time the page becomes visible. It restarts the time check, resumes scanning if
        /// the In range filter is active, and refreshes the last-sync labels, which age while the
        /// page is hidden.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            _checkTimeUseCase.ExecuteAsync();
            AdjustScanningStatus();
            UpdateMeasurementStatusLabels();

            // Catches up on a sync requested by OnNetworkConnectionAvailable while the page was
            // inactive.
            if (_syncRequired)
            {
                PerformSynchronization();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            _syncPopup?.DisableAutoHide();
        }

        /// <summary>
        /// AdjustScanningStatus is called again so the scan state follows page activity. Whenever
        /// it does not scan, it marks every asset out of range.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();

            _checkTimeUseCase.Stop();
            AdjustScanningStatus();
        }

        /// <summary>
        /// Undoes every registration made in OnCreate, so no callback reaches this view model after
        /// the page is gone.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            MessagingUtils.Unsubscribe<AssetExtendedResponse>(this, "TransferAssetDone");
            SyncEngine.SetSyncEngineCallback(null);
            Connectivity.SetNetworkAvailableListener(null);
            _assetRepo.Modified -= OnAssetRepositoryModified;
        }

        private async void OnAssetRepositoryModified(RepositoryModifyAction action, IEnumerable<AssetExtendedResponse> elements)
        {
            // Initialize appends to the cached list and then rebuilds everything. A list that
            // is already loaded gets these elements added on top of it.
            if (action == RepositoryModifyAction.Initialize)
            {
                if (_allAssets == null)
                    _allAssets = new List<AssetExtendedResponse>();

                _allAssets.AddAll(elements);
                await UpdateAllAsync();
            }
            else if (_allAssets != null)
            {
                var isAssetCountChanged = false;

                if (action == RepositoryModifyAction.AddOrUpdate)
                {
                    // Pictures load for both updated and new elements, but only for those that
                    // have no image yet.
                    LoadAssetPictures(elements.Where(e => e != null && e.AssetImageSource == null));

                    // Only elements with a UniqueID not yet cached are added. For already cached
                    // ones, the picture load is the only effect.
                    var newElements = elements.Where(p => !_allAssets.Any(a => a.UniqueID.Equals(p.UniqueID)));

                    if (newElements.Any())
                    {
                        _allAssets.AddAll(newElements);

                        UpdateAssets();
                        isAssetCountChanged = true;
                    }
                }
                else if (action == RepositoryModifyAction.Remove)
                {
                    // Each element is removed by UniqueID from both the cache and the visible
                    // list, so no full refilter is needed.
                    elements.Foreach(p =>
                    {
                        _allAssets.Remove(p2 => p2.UniqueID == p.UniqueID);
                        Assets.Remove(p2 => p2.UniqueID == p.UniqueID);

                        isAssetCountChanged = true;
                    });

                    // A removal may empty the filtered list or the whole cache, so the empty-state
                    // flags are recomputed.
                    UpdateFilterResultPageVisibility(Assets);
                }
                else if (action == RepositoryModifyAction.Clear)
                {
                    // Clear does not set isAssetCountChanged, so group and type counts keep
                    // their previous values.
                    _allAssets.Clear();
                    Assets.Clear();
                }

                // Group and type counts depend on which assets are cached, so they are rebuilt
                // only after additions or removals.
                if (isAssetCountChanged)
                {
                    UpdateAssetGroups();
                    UpdateAssetTypes();
                }
            }
        }

        private void OnTransferAssetDone(AssetExtendedResponse transferredAsset)
        {
            // The transfer ends on the API's worker thread; the lists are rebuilt on the main
            // thread, as the repository's events are.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                UpdateAssetGroups();
                UpdateAssets();
            });
        }

        /// <summary>
        /// Manual refresh. It shows a message instead of syncing when offline or while measurements
        /// load, the same conditions PerformSynchronization checks silently.
        /// </summary>
        private async void CmdRefreshMasterData()
        {
            if (Connectivity.IsNetworkAvailable())
            {
                if (!LoadMeasurementsUseCase.IsExecuting())
                {
                    PerformSynchronization();
                }
                else
                {
                    await Popup.ShowMessageAsync(null, Localization.GetString("Error_LoadMeasurementInProgress"));
                }
            }
            else
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("Error_NoInternet"));
            }
        }

        private async void CmdOpenDasboard(AssetExtendedResponse asset)
        {
            await Navigation.GoPageAsync<IAssetDashboardPage>(new AssetDashboardParameters(asset));
        }

        /// <summary>
        /// Opens the picture detail page with buttons disabled for the asset's nameplate picture.
        /// Nothing happens until the asset's picture has been loaded.
        /// </summary>
        private async void CmdShowFullSizePic(AssetExtendedResponse asset)
        {
            if (asset?.AssetImageSource != null)
            {
                var picture =
                    new PictureModel(PictureConstants.NameplatePicture, asset.AssetType)
                    {
                        Title = asset.AssetName,
                        ImageSource = asset.AssetImageSource
                    };
                var parameters = new PictureDetailParameters
                {
                    ButtonsEnabled = false,
                    Asset = asset,
                    PictureModel = picture,
                    RequestedPictureType = picture.PictureInfos.Type
                };

                await Navigation.GoPageAsync<IPictureDetailPage>(parameters);
            }
        }

        private void CmdOpenHamburgerMenu()
        {
            Navigation.ShowNavigationMenu();
        }

        private void CmdAddNewAsset()
        {
            Navigation.GoPageAsync<ISensorScanPage>();
        }

        /// <summary>
        /// Reselecting the current group is ignored. Types are rebuilt before the list because
        /// their counts depend on the selected group.
        /// </summary>
        private void CmdSelectAssetGroupItem(IPopupMenuItem selectedItem)
        {
            if (selectedItem != null && selectedItem.Id != _selectedAssetGroupId)
            {
                Logger.Log("Asset group selected: " + selectedItem.Title, LogLevel.Info);
                _selectedAssetGroupId = selectedItem.Id;
                UpdateAssetTypes();

                UpdateAssets();
            }
        }

        /// <summary>
        /// Unchanged input is ignored, so repeated events do not refilter.
        /// </summary>
        private void CmdChangeSearchInput(string newInput)
        {
            if (newInput != _filterInput)
            {
                Logger.Log("Asset search input changed: " + newInput, LogLevel.Info);
                _filterInput = newInput;
                UpdateAssets();
            }
        }

        /// <summary>
        /// Menu item ids carry AssetTypeId values cast to int, so the cast here recovers the type.
        /// </summary>
        private void CmdSelectAssetType(IPopupMenuItem selectedItem)
        {
            if (selectedItem != null && (AssetTypeId) selectedItem.Id != _selectedAssetTypeId)
            {
                Logger.Log("Asset type selected: " + selectedItem.Title, LogLevel.Info);
                _selectedAssetTypeId = (AssetTypeId) selectedItem.Id;
                UpdateAssets();
            }
        }

        /// <summary>
        /// Menu item ids carry MenuFilterAction values. Changing the filter also starts or stops
        /// scanning, because only In range scans.
        /// </summary>
        private void CmdSelectFilterItem(IMenuItemModel selectedItem)
        {
            var id = (MenuFilterAction)selectedItem.Id;
            if (_selectedMenuAction != id)
            {
                Logger.Log("Asset filter selected: " + selectedItem.Label, LogLevel.Info);

                _selectedMenuAction = id;
                AdjustScanningStatus();
                if (_selectedMenuAction != MenuFilterAction.AllAssets)
                {
                    IsFilterItemSelected = true;
                }
                else
                {
                    IsFilterItemSelected = false;
                }
                UpdateAssets();
            }
        }

        /// <summary>
        /// Full rebuild. It returns early without a session and loads the shrunk assets only while
        /// the cache is still null. It then refreshes the power-saving flags, the group and type
        /// menus, the filtered list, the pictures and the status labels.
        /// </summary>
        private async Task UpdateAllAsync()
        {
            if (SessionStore.AuthSession == null) return;

            if (!_selectedMenuAction.HasValue)
                _selectedMenuAction = MenuFilterAction.AllAssets;

            var orgId = SessionStore.AuthSession.OrganizationID;
            if (_allAssets == null)            
                _allAssets = (await _assetRepo.GetShrunkAssets(orgId));            

            // Power-saving state is recomputed on every rebuild, including for assets that were
            // already cached.
            _allAssets.Foreach(p => p.IsPowerSavingEnabled = SensorFeatureUtils.IsPowerSavingActivated(p));

            UpdateAssetGroups();
            UpdateAssetTypes();
            UpdateAssets();

            LoadAssetPictures(_allAssets);
            UpdateMeasurementStatusLabels();
        }

        /// <summary>
        /// Applies the filters in sequence to the non-null cached assets: search text on the name
        /// or any label, then group, type and the side-menu filter. The result is sorted by name
        /// and merged into Assets.
        /// </summary>
        private void UpdateAssets()
        {            
            if (_allAssets == null) return;

            var resultList = _allAssets.Where(x => x != null);
            // Example: the input "pump" matches an asset named "Main Pump" or one labeled "pumps",
            // regardless of case.
            if (!string.IsNullOrEmpty(_filterInput))
            {
                resultList = resultList.Where(x => x.AssetName?.ContainsIgnoreCase(_filterInput) == true
                                        || x.Labels?.Any(l => l?.ContainsIgnoreCase(_filterInput) == true) == true);
            }

            if (_selectedAssetGroupId != AllAssetGroupID)
            {
                resultList = resultList.Where(x => x.AssetGroupID == _selectedAssetGroupId);
            }

            if (_selectedAssetTypeId != AssetTypeId.Unknown)
            {
                resultList = resultList.Where(x => x.AssetType == _selectedAssetTypeId);
            }

            if (_selectedMenuAction != null)
            {

                switch (_selectedMenuAction.Value)
                {
                    // Favorites
                    case MenuFilterAction.Favorites:
                        resultList = resultList.Where(x => x.IsFavorite);
                        break;

                    // Attention
                    case MenuFilterAction.NeedsAttention:
                        resultList = resultList.Where(x => x.HealthStatus == AssetHealthStatus.Critical || x.HealthStatus == AssetHealthStatus.Weak);
                        break;

                    // In Range
                    case MenuFilterAction.InRange:
                        resultList = resultList.Where(x => x.SensorRange != SensorRange.OutOfRange);
                        break;

                    // Old Data
                    case MenuFilterAction.OldData:
                        // With a day difference of 4 an asset counts as old data, and with 3 or
                        // less as fresh, so these two filters never overlap.
                        resultList = resultList.Where(x => DateUtils.DateDiffFromNowInDays(x.LastSyncTimeStamp) > 3);
                        break;

                    // Fresh Data
                    case MenuFilterAction.FreshData:
                        resultList = resultList.Where(x => DateUtils.DateDiffFromNowInDays(x.LastSyncTimeStamp) <= 3);
                        break;

                    case MenuFilterAction.ResponsibleFor:
                        resultList = resultList.Where(x => x.AssetResponsibleID == SessionStore.AuthSession.UserId);
                        break;

                    default:
                        break;
                }
            }

            var sortedList = resultList.OrderBy(p => p.AssetName);
            // The visibility flags are computed from the sorted result before Assets is updated.
            UpdateFilterResultPageVisibility(sortedList);
            Assets.UpdateWith(sortedList);
        }

        /// <summary>
        /// Rebuilds the group menu. Non-private organizations get "All assets" with the total count
        /// first. Then comes "My assets" with the count of group 0, followed by the stored groups
        /// sorted by title, each with its count.
        /// </summary>
        private async void UpdateAssetGroups()
        {
            var organizationId = SessionStore.AuthSession.OrganizationID;
            var isPrivateOrganization = SessionStore.AuthSession.IsPrivateOrganization;
            // Only the first call picks a default, before it awaits: -1 when "All assets" exists,
            // otherwise 0. Later rebuilds keep the user's choice.
            _selectedAssetGroupId ??= isPrivateOrganization ? MyAssetGroupID : AllAssetGroupID;

            // The stored groups are read first; the list is then cleared and filled with no await
            // in between, so that two rebuilds at once cannot interleave.
            var result = await _assetGroupRepo.FindAllAsync(p => p.OrganizationID == organizationId);
            AssetGroups.Clear();

            if (!isPrivateOrganization)
            {
                var allAssetsGroup = new AssetGroupResponse
                    {
                        AssetGroupID = AllAssetGroupID,
                        AssetGroupName = Localization.GetString("MenuItem_AllAssets")
                    };
                AssetGroups.Add(new AssetGroupItemModel(allAssetsGroup, _allAssets.Count()));
            }

            var myAssetsGroup = new AssetGroupResponse
                {
                    AssetGroupID = MyAssetGroupID,
                    AssetGroupName = Localization.GetString("MenuItem_MyAssets")
                };
            AssetGroups.Add(new AssetGroupItemModel(myAssetsGroup, Count(_allAssets, myAssetsGroup)));

            AssetGroups.AddAll(result.Select(n => new AssetGroupItemModel(n, Count(_allAssets, n))).OrderBy(n => n.Title));
        }

        /// <summary>
        /// Rebuilds the type menu with counts limited to the selected group. The leading "All asset
        /// types" entry gets -1 instead of a count. This method clears the menu before awaiting the
        /// repository.
        /// </summary>
        private async void UpdateAssetTypes()
        {
            var filteredList = _selectedAssetGroupId != AllAssetGroupID
                ? _allAssets.Where(x => x.AssetGroupID == _selectedAssetGroupId).ToList()
                : _allAssets;

            AssetTypes.Clear();
            AssetTypes.Add(new AssetTypeItemModel(new AssetType
                {
                    AssetTypeID = AssetTypeId.Unknown,
                    AssetTypeName = Localization.GetString("MenuItem_AllAssetTypes")
                }, -1));

            var types = await _assetTypeRepo.GetAllAsync();
            AssetTypes.AddAll(types.Select(n => new AssetTypeItemModel(new AssetType
                {
                    AssetTypeID = n.AssetTypeID,
                    AssetTypeName = Localization.GetString("Text_AssetType_" + n.AssetTypeID)
                }, Count(filteredList, n))));
        }

        /// <summary>
        /// Builds the fixed side menu: a header with id -1, then one selectable entry per
        /// MenuFilterAction. The ids are cast from the enum so CmdSelectFilterItem can cast them
        /// back.
        /// </summary>
        private void UpdateFilterItems()
        {
            MenuItems.AddAll(new IMenuItemModel[]
                {
                    new MenuItemModel(Localization.GetString("Text_Filter"), -1, MenuItemType.Header),
                    new MenuItemModel(Localization.GetString("Text_AllAssets"), (int) MenuFilterAction.AllAssets, MenuItemType.Selectable,
                        "filter_all_assets.png", true, true, true),
                    new MenuItemModel(Localization.GetString("Text_Favorites"), (int) MenuFilterAction.Favorites, MenuItemType.Selectable,
                        "filter_favorites.png"),
                    new MenuItemModel(Localization.GetString("Text_NeedsAttention"), (int) MenuFilterAction.NeedsAttention, MenuItemType.Selectable,
                        "filter_attention.png"),
                    new MenuItemModel(Localization.GetString("Text_InRange"), (int) MenuFilterAction.InRange, MenuItemType.Selectable,
                        "filter_in_range.png"),
                    new MenuItemModel(Localization.GetString("Text_WithOldData"), (int) MenuFilterAction.OldData, MenuItemType.Selectable,
                        "filter_old_data.png"),
                    new MenuItemModel(Localization.GetString("Text_WithFreshData"), (int) MenuFilterAction.FreshData, MenuItemType.Selectable,
                        "filter_fresh_data.png"),
                    new MenuItemModel(Localization.GetString("Text_IAmResponsibleFor"), (int) MenuFilterAction.ResponsibleFor,
                        MenuItemType.Selectable,
                        "responsible_for.png")
                });
        }

        /// <summary>
        /// Example: an empty cache sets ShowNoAssets; 10 cached assets with no match set
        /// ShowNoResult; any match clears both flags.
        /// </summary>
        private void UpdateFilterResultPageVisibility(IEnumerable<AssetExtendedResponse> assets)
        {
            if (!_allAssets.Any())
            {
                ShowNoResult = false;
                ShowNoAssets = true;
            }
            else if (!assets.Any())
            {
                ShowNoResult = true;
                ShowNoAssets = false;
            }
            else
            {
                ShowNoAssets = false;
                ShowNoResult = false;
            }
        }

        /// <summary>
        /// Scans only while the In range filter is chosen and the page is active, requesting the
        /// cached assets' device ids. Otherwise it stops scanning and marks every asset out of
        /// range, so In range stays empty until scanning reports again.
        /// </summary>
        private async void AdjustScanningStatus()
        {
            if (_selectedMenuAction == MenuFilterAction.InRange && IsPageActive)
            {
                var parameters = new ScanSensorsUseCase.Parameters
                {
                    RequestedSensorIds = _allAssets?.Select(p => p.DeviceID),
                    ShowMessages = true
                };
                await _scanSensorUseCase.ExecuteAsync(parameters, this);
            }
            else
            {
                _scanSensorUseCase.Stop();
                _allAssets?.Foreach(p => p.SensorRange = SensorRange.OutOfRange);
            }
        }

        /// <summary>
        /// Finds the asset whose DeviceID matches the device name, ignoring dashes and case, then
        /// maps the signal strength to a range.
        /// </summary>
        public void OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
        {
            var asset = _allAssets?.FirstOrDefault(p => p.DeviceID.AreEqualIgnoreDashAndCaps(sensorDevice.Name));
            if (asset != null)
            {
                var sensorRange = SensorUtils.GetSensorRangeFrom(sensorDevice.SignalStrength);
                // toggled is true only when the asset moves between out of range and any in-range
                // value. A move between two in-range levels updates the asset but does not
                // refilter.
                var toggled = (asset.SensorRange == SensorRange.OutOfRange) != (sensorRange == SensorRange.OutOfRange);
                if (asset.SensorRange != sensorRange)
                {
                    asset.SensorRange = sensorRange;
                }

                if (_selectedMenuAction == MenuFilterAction.InRange && toggled)
                    UpdateAssets();
            }
        }

        public void OnScanError(ScanError error)
        {
        }

        /// <summary>
        /// Assets that are currently communicating keep their status text. All others get the text
        /// for their last sync time.
        /// </summary>
        private void UpdateMeasurementStatusLabels()
        {
            _allAssets?.Where(p => !p.IsCommunicating).Foreach(asset =>
                asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(asset));
        }

        /// <summary>
        /// Does nothing when offline or while measurements load. Otherwise the sync engine reports
        /// back through the callbacks below.
        /// </summary>
        private async void PerformSynchronization()
        {
            if (Connectivity.IsNetworkAvailable() && !LoadMeasurementsUseCase.IsExecuting())
            {
                await SyncEngine.StartAsync();
            }
        }

        /// <summary>
        /// Resets the pending-sync flag and shows a popup bound to the freshly cleared job list.
        /// </summary>
        public async void OnSyncProcessStart()
        {
            _syncRequired = false;
            _syncPopupItems.Clear();
            _syncPopup = await Popup.ShowSyncPopupAsync(_syncPopupItems);
        }

        /// <summary>
        /// Loads the list if nothing filled the cache during the sync, and closes the popup on the
        /// main thread. It then passes the cached assets to the picture cache maintenance.
        /// </summary>
        public async void OnSyncProcessFinish()
        {
            if (_allAssets == null)
            {
                await UpdateAllAsync();
            }
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                _syncPopup?.FinishSyncProcess();
                _syncPopup = null;
            });
            await _maintainPictureCacheUseCase.ExecuteAsync(new MaintainPictureCacheUseCase.Parameter()
            {
                Assets = _allAssets
            });
        }

        /// <summary>
        /// Rows are matched by ChangeLog equality, so each change log keeps a single row. The bound
        /// collection is changed only on the main thread.
        /// </summary>
        public void OnSyncJobEvent(ChangeLog changeLog, string message, JobStatus status)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                var job = _syncPopupItems.FirstOrDefault(j => j.ChangeLog.Equals(changeLog));
                if (job == null)
                {
                    _syncPopupItems.Add(new SyncPopupItemModel
                    {
                        ChangeLog = changeLog,
                        Description = message,
                        State = status
                    });
                }
                else
                {
                    job.Description = message;
                    job.State = status;
                }
            });
        }

        /// <summary>
        /// Records that a sync is due and starts it at once only if the page is active. Otherwise
        /// OnStart runs it later.
        /// </summary>
        public void OnNetworkConnectionAvailable()
        {
            _syncRequired = true;
            if (IsPageActive)
                PerformSynchronization();
        }

        /// <summary>
        /// Loads pictures one at a time, oldest created first, and sets each asset's image as soon
        /// as it arrives.
        /// </summary>
        private async void LoadAssetPictures(IEnumerable<AssetExtendedResponse> assets)
        {
            if (assets == null)
                return;

            foreach (var asset in assets.OrderBy(p => p.CreatedOn))
            {
                asset.AssetImageSource = await PictureUtils.GetAssetImageAsync(ApiInvoker, asset);
            }
        }

        /// <summary>
        /// Counts the assets in the given group. The "My assets" entry uses this with id 0.
        /// </summary>
        private int Count(IEnumerable<AssetExtendedResponse> assetlist, AssetGroupResponse model)
        {
            return assetlist.Count(x => x.AssetGroupID == model.AssetGroupID);
        }

        /// <summary>
        /// Counts the assets of the given type within the list passed in, which UpdateAssetTypes
        /// has already narrowed to the selected group.
        /// </summary>
        private int Count(IEnumerable<AssetExtendedResponse> assetlist, AssetType model)
        {
            return assetlist.Count(x => x.AssetType == model.AssetTypeID);
        }

        /// <summary>
        /// Navigation data for this page. When IsLaunchedByNotification is true, OnCreate loads the
        /// stored data instead of synchronizing.
        /// </summary>
        public class Parameters
        {
            public bool IsLaunchedByNotification { get; set; }
        }
    }
}
