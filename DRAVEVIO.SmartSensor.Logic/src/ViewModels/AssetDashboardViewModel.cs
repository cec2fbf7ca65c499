/*
 * Runs the dashboard page for a single asset. OnCreate takes the asset from the navigation
 * parameters, loads its details, builds the menu through DashboardMenuManager, and fills six card
 * data sources that the view reads through DashboardCards: open events, health parameters,
 * operational parameters, asset nameplate, sensor, and event history. Menu selections and bound
 * commands start use cases, most of them wrapped in BluetoothUtils.InvokeBleOperationAsync with
 * the asset's SensorRange. Results come back through the ICallback methods, which rebuild only the
 * cards they affect. Pages opened from here leave results in shared parameter fields, and OnStart
 * acts on those before restarting the background scan for the asset's device; OnStop ends that
 * scan. OnCreate must run first, because SelectedAsset, _menuManager and _measurementUnitUtils are
 * set there.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Constants;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Asset;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Event;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Xamarin.Forms;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Each ICallback listed here belongs to a use case that this class calls with itself as the
    /// callback. The favorite, delete, label, event comment, support, calibration and
    /// responsibility use cases run without a callback here.
    /// </summary>
    public class AssetDashboardViewModel : PageBaseViewModel,
        LoadMeasurementsUseCase.ICallback, ReadNameplateUseCase.ICallback, ScanSensorsUseCase.ICallback, SetPowerSavingUseCase.ICallback,
        AddEventUseCase.ICallback, WriteSensorConfigUseCase.ICallback, ActivateSubscriptionUseCase.ICallback, WriteSensorCalibratedDataUseCase.ICallback,
        ChangePasswordUseCase.ICallback, RetrieveRawDataUseCase.ICallback
    {
        private readonly ScanSensorsUseCase _scanSensorUseCase;
        private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
        private readonly ReadNameplateUseCase _readNameplateUseCase;
        private readonly AssetFavoriteUseCase _assetFavoriteUseCase;
        private readonly DeleteAssetUseCase _deleteAssetUseCase;
        private readonly AddEventUseCase _addEventUseCase;
        private readonly SetPowerSavingUseCase _setPowerSavingUseCase;
        private readonly AddLabelUseCase _addLabelUseCase;
        private readonly EventLogCommentOrDismissUseCase _eventLogCommentUseCase;
        private readonly EventLogRequestSupportUseCase _eventLogRequestSupportUseCase;
        private readonly ActivateSubscriptionUseCase _activateSubscriptionUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;
        private readonly WriteSensorCalibratedDataUseCase _writeSensorCalibratedDataUseCase;
        private readonly ChangePasswordUseCase _changePasswordUseCase;
        private readonly RetrieveRawDataUseCase _retrieveRawDataUseCase;
        private readonly CalibrateRotatingDirectionUseCase _calibrateRotationDirectionUseCase;
        private readonly TakeResponsibilityUseCase _takeResponsibilityUseCase;
        private readonly AssetRepository _assetRepo;
        private readonly PlantRepository _plantRepository;
        private readonly PackageDropRepository _packageDropRepo;
        private readonly EventRepository _eventRepo;
        /// <summary>
        /// Holds the six cards, each wrapping one of the readonly data source fields below. Reloads
        /// clear and refill those same collections in place instead of replacing them.
        /// </summary>
        private readonly ObservableCollection<DashboardCard> _dashboardCards;
        private readonly ObservableCollection<MenuItemModel> _menuItems;
        /// <summary>
        /// Holds the asset type, serial number and description, plus the MandatoryValues and
        /// OptionalValues collections that InitAssetCardContent fills.
        /// </summary>
        private readonly DashboardAssetDataSource _assetDataSource;
        private readonly ObservableCollection<DashboardDataField> _healthParameterDataSource;
        private readonly ObservableCollection<DashboardDataField> _operationalParameterDataSource;
        /// <summary>
        /// Holds the open events, newest first. The dismiss, comment and support commands search
        /// this collection by event log ID.
        /// </summary>
        private readonly ObservableCollection<EventLogResponse> _eventDataSource;
        private readonly ObservableCollection<DashboardDataField> _sensorDataSource;
        /// <summary>
        /// Holds the closed events, newest first. A dismissed event is moved here from
        /// _eventDataSource.
        /// </summary>
        private readonly ObservableCollection<EventLogResponse> _historyDataSource;
        /// <summary>
        /// Created in OnCreate from SelectedAsset and MenuItems. InitSensorCardContent calls
        /// HasMenuItem on it to decide which configurable sensor fields appear, so the menu must be
        /// built before the cards.
        /// </summary>
        private DashboardMenuManager _menuManager;
        /// <summary>
        /// Resolved again on every OnStart and passed to the nameplate edit pages.
        /// </summary>
        private PlantResponse _plant;
        /// <summary>
        /// Converts raw values and gives unit symbols for the parameter, asset and sensor fields.
        /// It is created in OnCreate before InitCards, because every card builder except events and
        /// history uses it.
        /// </summary>
        private MeasurementUnitUtils _measurementUnitUtils;
        private MenuDashboardAction _selectedMenuAction;
        private AssetDashboardParameters _parameter;
        /// <summary>
        /// Kept after navigating to an edit page, so that OnStart can read IsAssetUpdatedResult
        /// when that page returns.
        /// </summary>
        private EditNameplateParameters _editNameplateParameters;
        /// <summary>
        /// A non-null value means a barcode page was opened. OnStart then calls HandleQRCode, which
        /// clears it, and CmdReadQRCode opens no second scan while it is set.
        /// </summary>
        private BarcodeScanParameters _barcodeScanParameters;
        /// <summary>
        /// Set by ReplaceSensor and SetMasterSlaveSynchronization. OnStart checks
        /// IsSensorDataChanged on it after the scan page returns.
        /// </summary>
        private ScanSensorParameters _scanSensorParameters;

        /// <summary>
        /// The repositories and use cases are created here. The use cases receive the base class
        /// services (ApiInvoker, Localization, Popup, Navigation, SessionStore), so those must
        /// already be usable when the constructor runs.
        /// </summary>
        public AssetDashboardViewModel()
        {
            _assetRepo = new AssetRepository();
            _plantRepository = new PlantRepository();
            _eventRepo = new EventRepository();
            _packageDropRepo = new PackageDropRepository();

            _scanSensorUseCase = new ScanSensorsUseCase();
            _readNameplateUseCase = new ReadNameplateUseCase(ApiInvoker, Localization);
            _loadMeasurementsUseCase = new LoadMeasurementsUseCase(ApiInvoker, Localization, Popup);
            _assetFavoriteUseCase = new AssetFavoriteUseCase(ApiInvoker, Localization, Popup);
            _deleteAssetUseCase = new DeleteAssetUseCase(ApiInvoker, Navigation, Popup, Localization);
            _addEventUseCase = new AddEventUseCase(ApiInvoker, Popup, Localization);
            _setPowerSavingUseCase = new SetPowerSavingUseCase(ApiInvoker, Popup, Localization);
            _addLabelUseCase = new AddLabelUseCase(ApiInvoker, Popup, Localization);
            _eventLogCommentUseCase = new EventLogCommentOrDismissUseCase(ApiInvoker, SessionStore, Popup, Localization);
            _eventLogRequestSupportUseCase = new EventLogRequestSupportUseCase(ApiInvoker, SessionStore, Popup, Localization);
            _activateSubscriptionUseCase = new ActivateSubscriptionUseCase(ApiInvoker, Popup, Localization);
            _writeSensorConfigUseCase = new WriteSensorConfigUseCase(ApiInvoker, Popup, Localization);
            _writeSensorCalibratedDataUseCase = new WriteSensorCalibratedDataUseCase(ApiInvoker, Popup, Localization);
            _changePasswordUseCase = new ChangePasswordUseCase(ApiInvoker, Localization);
            _retrieveRawDataUseCase = new RetrieveRawDataUseCase(ApiInvoker, Popup, Localization);
            _calibrateRotationDirectionUseCase = new CalibrateRotatingDirectionUseCase(ApiInvoker, Popup, Localization);
            _takeResponsibilityUseCase = new TakeResponsibilityUseCase(ApiInvoker, Popup, Localization);

            _menuItems = new ObservableCollection<MenuItemModel>();
            _dashboardCards = new ObservableCollection<DashboardCard>();
            _assetDataSource = new DashboardAssetDataSource();
            _healthParameterDataSource = new ObservableCollection<DashboardDataField>();
            _operationalParameterDataSource = new ObservableCollection<DashboardDataField>();
            _eventDataSource = new ObservableCollection<EventLogResponse>();
            _sensorDataSource = new ObservableCollection<DashboardDataField>();
            _historyDataSource = new ObservableCollection<EventLogResponse>();

            // Commands are stored under string keys in the base Commands dictionary. Anything that
            // invokes them must use exactly these keys.
            Commands["MenuItemSelected"] = new Command<IMenuItemModel>(CmdSelectMenuItem);
            Commands["DismissEventLog"] = new Command<EventLogCommentRequest>(CmdDismissEventLog);
            Commands["PostComment"] = new Command<EventLogCommentRequest>(CmdPostComment);
            Commands["AddNewEvent"] = new Command(CmdAddNewEvent);
            Commands["RequestSupport"] = new Command<EventLogCommentRequest>(CmdRequestSupport);
            Commands["ShowDescription"] = new Command(CmdShowDescription);
            Commands["LoadMeasurement"] = new Command(CmdLoadMeasurement);
            Commands["ShowTrendData"] = new Command(CmdShowTrendData);
            Commands["ZoomPicture"] = new Command(CmdShowFullSizePic);
            Commands["ShowSensorItemDetail"] = new Command(CmdShowSensorItemDetail);
            // The bound command passes its bool straight through as isUserClickedUpdate.
            Commands["FirmwareUpdate"] = new Command<bool>(NotifyFirmwareUpdate);
        }

        /// <summary>
        /// navigationData is expected to be an AssetDashboardParameters with an Asset, because both
        /// are dereferenced right away.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _parameter = navigationData as AssetDashboardParameters;
            Logger.Log($"Asset {_parameter.Asset.AssetName} detail page opened.", LogLevel.Debug);

            SelectedAsset = _parameter.Asset;
            // The manager receives the MenuItems collection and fills it when BuildMenuAsync runs
            // below.
            _menuManager = new DashboardMenuManager(SelectedAsset, MenuItems, SessionStore);

            // An asset that is not communicating shows the text for its last sync time as its
            // measurement status.
            if (!SelectedAsset.IsCommunicating)
            {
                SelectedAsset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(SelectedAsset, null);
            }

            // The details are loaded before the menu and the cards are built, because both read
            // the asset's data.
            await _assetRepo.LoadAssetDetailAsync(SelectedAsset);
            await _menuManager.BuildMenuAsync();
            _measurementUnitUtils = await MeasurementUnitUtils.CreateAsync();
            await InitCards();

            // This runs after InitCards, so it replaces the true that InitEventsCardContent sets
            // when there are no open events. For example, with no open events and
            // ShowHealthStatusCard false, the final value is false.
            SkipEventCard = _parameter.ShowHealthStatusCard;
            // This is the automatic check, so a postponed notification stays hidden.
            NotifyFirmwareUpdate(false);
        }

        /// <summary>
        /// Runs on first display and again whenever another page returns here. That is why the
        /// plant is looked up again and each pending result field is checked.
        /// </summary>
        public override async void OnStart()
        {
            base.OnStart();
            _plant = await FindPlant(SelectedAsset);

            // The edit page reports a change through IsAssetUpdatedResult. The flag is reset after
            // the rebuild, so a later return without changes does not rebuild the asset card
            // again.
            if (_editNameplateParameters?.IsAssetUpdatedResult ?? false)
            {
                _assetDataSource.MandatoryValues.Clear();
                _assetDataSource.OptionalValues.Clear();
                InitAssetCardContent();
                _editNameplateParameters.IsAssetUpdatedResult = false;
            }

            // Set by the sensor scan page after a replace or sync. The sensor card and the menu
            // are refreshed because the available sensor features may have changed.
            if (_scanSensorParameters?.IsSensorDataChanged ?? false)
            {
                ReloadSensorCardContent();
                await _menuManager.UpdateMenuAsync();
            }

            // A non-null value means the barcode page opened by ShowQRCodeDetails has just
            // returned.
            if (_barcodeScanParameters != null)
            {
                HandleQRCode();
            }

            // Scanning restarts on every start and stops in OnStop, so it runs only while the page
            // is visible.
            StartScanning();
        }

        public override void OnStop()
        {
            base.OnStop();
            StopScanning();
        }

        /// <summary>
        /// Stops use cases that may still be talking to the sensor, then disposes the menu manager.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            _readNameplateUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
            _writeSensorCalibratedDataUseCase.Stop();
            _menuManager.Dispose();
        }

        /// <summary>
        /// The menu item Id is cast to MenuDashboardAction. An Id that matches no case falls
        /// through the switch and does nothing.
        /// </summary>
        private async void CmdSelectMenuItem(IMenuItemModel selectedItem)
        {
            Logger.Log($"Selected Menu Item: {selectedItem.Label}", LogLevel.Debug);
            _selectedMenuAction = (MenuDashboardAction)selectedItem.Id;

            switch (_selectedMenuAction)
            {
                case MenuDashboardAction.LoadMeasurements:
                    PerformLoadMeasurements();
                    break;
                case MenuDashboardAction.RetrieveRawData:
                    RetrieveRawData();
                    break;
                case MenuDashboardAction.NameplateSettings:
                    PerformEditMandatoryNameplateFields();
                    break;
                case MenuDashboardAction.AddFavorite:
                    SetFavorite(true);
                    break;
                case MenuDashboardAction.RemoveFavorite:
                    SetFavorite(false);
                    break;
                case MenuDashboardAction.Delete:
                    DeleteAsset();
                    break;
                case MenuDashboardAction.EditInformation:
                    PerformEditOptionalNameplateFields();
                    break;
                case MenuDashboardAction.Transfer:
                    var parametersTransfer = new TransferAssetParameters
                    { Asset = SelectedAsset };
                    await Navigation.GoPageAsync<ITransferAssetPage>(parametersTransfer);
                    break;
                // Disconnect only stops the running sensor use cases. It does not navigate or
                // change the cards.
                case MenuDashboardAction.Disconnect:
                    _readNameplateUseCase.Stop();
                    _loadMeasurementsUseCase.Stop();
                    _writeSensorConfigUseCase.Stop();
                    _writeSensorCalibratedDataUseCase.Stop();
                    _calibrateRotationDirectionUseCase.Stop();
                    break;
                case MenuDashboardAction.AddEditPhoto:
                    AddEditPhoto();
                    break;
                case MenuDashboardAction.ActivatePowerSaving:
                    TooglePowerSaving();
                    break;
                case MenuDashboardAction.AddLabel:
                    AddLabelAsync();
                    break;
                // Passing true bypasses the one-day postponement and shows Cancel instead of
                // Remind Me Later.
                case MenuDashboardAction.UpdateFirmware:
                    NotifyFirmwareUpdate(true);
                    break;
                case MenuDashboardAction.RegreasingAdvice:
                    PerformEditRegreasingAdviceFields();
                    break;
                // Activation starts with a QR scan. The scanned code is handled in OnStart when
                // the barcode page returns.
                case MenuDashboardAction.ActivateSubscription:
                    CmdReadQRCode();
                    break;
                case MenuDashboardAction.SetMeasurementInterval:
                    ChangeSensorConfig();
                    break;
                case MenuDashboardAction.SetMeasuredCurrent:
                    ChangeSensorCalibratedData();
                    break;
                case MenuDashboardAction.ChangePassword:
                    ChangePasswordAsync();
                    break;
                case MenuDashboardAction.ReplaceSensor:
                    ReplaceSensor();
                    break;
                case MenuDashboardAction.SpareParts:
                    OpenSparePartsPage();
                    break;
                case MenuDashboardAction.CalibrateSpeedDirection:
                    StartDirectionCalibrationAsync();
                    break;
                case MenuDashboardAction.TakeResponsibility:
                    TakeResponsibilityAsync();
                    break;
                case MenuDashboardAction.SetMasterSlaveSync:
                    SetMasterSlaveSynchronization();
                    break;
            }
        }

        /// <summary>
        /// A network connection is required before the confirmation dialog is shown. On Ok, the
        /// event whose EventLogIDList holds the comment's ID is dismissed, and the callback moves
        /// it from the open list into history.
        /// </summary>
        private async void CmdDismissEventLog(EventLogCommentRequest comment)
        {
            if (Connectivity.IsNetworkAvailable())
            {
                await Popup.ShowMessageAsync(Localization.GetString("Text_Attention"),
                   Localization.GetString("Text_DismissEvent"),
                   Localization.GetString("Button_Cancel").ToUpper(),
                   Localization.GetString("Button_OK").ToUpper(), async result =>
                   {
                       if (result == SmartSensor.Logic.Contracts.DialogResult.Ok)
                       {
                           // If no open event contains the ID, selectedEvent is null and is passed
                           // to the use case as is.
                           EventLogResponse selectedEvent = _eventDataSource.FirstOrDefault(p => p.EventLogIDList?.Contains(comment.EventLogID) == true);

                           await _eventLogCommentUseCase.ExecuteAsync(new EventLogCommentOrDismissUseCase.Parameters
                           {
                               EventLog = selectedEvent,
                               EventLogComment = comment,
                               IsDismissEnabled = true
                           }, new EventLogCommentOrDismissUseCase.Callback(() =>
                           {
                               _eventDataSource.Remove(selectedEvent);
                               // The event card is replaced at its own index with a new
                               // DashboardCard over the same source, so the card collection raises
                               // a change for that position.
                               DashboardCard eventCard = _dashboardCards.FirstOrDefault(c => c.Type == DashboardCardType.Event);
                               if (eventCard != null)
                               {
                                   int cardIndex = _dashboardCards.IndexOf(eventCard);
                                   _dashboardCards[cardIndex] =
                                       new DashboardCard(DashboardCardType.Event, _eventDataSource);
                               }

                               // History is kept newest first. The loop stops at the first entry
                               // whose MeasurementCreatedOn is not later than the dismissed
                               // event's. For example, with history dates 10, 8, 5 and a dismissed
                               // event at 7, i stops at 2 and the list becomes 10, 8, 7, 5.
                               int i;
                               for (i = 0; i < _historyDataSource.Count; i++)
                               {
                                   if (_historyDataSource[i].MeasurementCreatedOn > selectedEvent.MeasurementCreatedOn)
                                   {
                                       continue;
                                   }

                                   break;
                               }

                               // When every entry is newer, i equals Count and the event is
                               // appended at the end.
                               if (i == _historyDataSource.Count)
                               {
                                   _historyDataSource.Add(selectedEvent);
                               }
                               else
                               {
                                   _historyDataSource.Insert(i, selectedEvent);
                               }
                           }));
                       }
                   }, isRequired: true);
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Title_DismissEvent"),
                    Localization.GetString("Error_NetworkNotAvailable"), null, null, null, false);
            }
        }

        /// <summary>
        /// Uses the same lookup as dismissal, but with IsDismissEnabled false and no callback. The
        /// event stays open and neither list is changed here.
        /// </summary>
        private async void CmdPostComment(EventLogCommentRequest comment)
        {
            if (Connectivity.IsNetworkAvailable())
            {
                // Find selected event log to update its comment
                EventLogResponse selectedEvent = _eventDataSource.FirstOrDefault(p => p.EventLogIDList?.Contains(comment.EventLogID) == true);

                await _eventLogCommentUseCase.ExecuteAsync(
                    new EventLogCommentOrDismissUseCase.Parameters
                    {
                        EventLog = selectedEvent,
                        EventLogComment = comment,
                        IsDismissEnabled = false
                    });
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Title_AddComment"),
                    Localization.GetString("Error_NetworkNotAvailable"), null, null, null, false);
            }
        }

        /// <summary>
        /// Sends the matching open event and the request to the support use case. It needs a
        /// network connection and passes no callback, so no card is updated.
        /// </summary>
        private async void CmdRequestSupport(EventLogCommentRequest comment)
        {
            if (Connectivity.IsNetworkAvailable())
            {
                // Find selected event log to update its comment
                EventLogResponse selectedEvent =
                    _eventDataSource.FirstOrDefault(p => p.EventLogIDList?.Contains(comment.EventLogID) == true);

                await _eventLogRequestSupportUseCase.ExecuteAsync(new EventLogRequestSupportUseCase.Parameters
                {
                    EventLog = selectedEvent,
                    EventLogComment = comment
                });
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Title_RequestSupport"),
                    Localization.GetString("Error_NetworkNotAvailable"), null, null, null, false);
            }
        }

        /// <summary>
        /// Does nothing while a barcode scan is already pending.
        /// </summary>
        private void CmdReadQRCode()
        {
            if (_barcodeScanParameters == null)
            {
                ShowQRCodeDetails();
            }
        }

        /// <summary>
        /// The progress indicator covers both the camera permission check and the navigation. If
        /// permission is refused, no page opens and _barcodeScanParameters stays null, so the menu
        /// item can be tried again.
        /// </summary>
        private async void ShowQRCodeDetails()
        {
            await Popup.ShowProgressAsync();
            if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
            {
                _barcodeScanParameters = new BarcodeScanParameters { IsEnterQRCodeEnabled = true, Title = Localization.GetString("Title_ActivateSubscription") };
                await Navigation.GoPageAsync<IBarcodeScanPage>(_barcodeScanParameters);
            }

            await Popup.HideProgressAsync();
        }

        private async void CmdAddNewEvent()
        {
            // A new event comes back through OnAddEventSuccess.
            await _addEventUseCase.ExecuteAsync(new AddEventUseCase.Parameter { Asset = SelectedAsset }, this);
        }

        private async void CmdShowDescription()
        {
            string title = Localization.GetString("Text_Description");
            string message = SelectedAsset.Description;

            // Shows the asset's description in a popup with no buttons.
            await Popup.ShowMessageAsync(title, message, null, null, null, false);
        }

        private void CmdLoadMeasurement()
        {
            PerformLoadMeasurements();
        }

        private void CmdShowTrendData()
        {
            OpenTrendDataPage();
        }

        /// <summary>
        /// Does nothing when the asset has no image. Otherwise it opens the picture page with its
        /// buttons disabled.
        /// </summary>
        private async void CmdShowFullSizePic()
        {
            if (SelectedAsset.AssetImageSource != null)
            {
                var pic = new PictureModel(PictureConstants.AssetPicture, SelectedAsset.AssetType, null)
                {
                    Title = SelectedAsset.AssetName,
                    ImageSource = SelectedAsset.AssetImageSource
                };

                var param = new PictureDetailParameters
                {
                    ButtonsEnabled = false,
                    Asset = SelectedAsset,
                    PictureModel = pic,
                    RequestedPictureType = AssetPictureType.AssetImage
                };

                await Navigation.GoPageAsync<IPictureDetailPage>(param);
            }
        }

        /// <summary>
        /// Only a PowerSavingWeekConfig argument opens the week popup. Its edit callback restarts
        /// the power saving write flow.
        /// </summary>
        private async void CmdShowSensorItemDetail(object sensorCardDetail)
        {
            var measurmentConfig = sensorCardDetail as PowerSavingWeekConfig;
            if (measurmentConfig != null)
            {
                await Popup.ShowPowerSavingWeekDetailsAsync(measurmentConfig, isSuccessfulOperationPopup: false,
                    editPowerSavingCallback: (s, e) =>
                    {
                        TooglePowerSaving();
                    });
            }
        }

        /// <summary>
        /// Scans only for this asset's DeviceID, with messages turned off. Readings arrive in
        /// OnScanSensorStatusChanged. Each sensor operation below calls this again when it
        /// finishes.
        /// </summary>
        private async void StartScanning()
        {
            await _scanSensorUseCase.ExecuteAsync(
                new ScanSensorsUseCase.Parameters { RequestedSensorIds = new[] { SelectedAsset.DeviceID }, ShowMessages = false },
                this);
        }

        private void StopScanning()
        {
            _scanSensorUseCase.Stop();
        }

        /// <inheritdoc/>
        public void OnScanSensorStatusChanged(DRAVEVIO.Connectivity.SDK.Core.Model.Device sensorDevice, Domain.UseCases.SensorStautusChangeType changeType)
        {
            // The signal strength is mapped to a range, and SelectedAsset is written only when the
            // range actually differs. Later sensor operations pass this SensorRange to
            // InvokeBleOperationAsync.
            SensorRange scannedRange = SensorUtils.GetSensorRangeFrom(sensorDevice.SignalStrength);
            if (SelectedAsset.SensorRange != scannedRange)
            {
                SelectedAsset.SensorRange = scannedRange;
            }
        }

        /// <inheritdoc/>
        public void OnScanError(ScanError error)
        {
            // Do not show message, let it be quiet
        }

        private async void SetFavorite(bool isFavorite)
        {
            await _assetFavoriteUseCase.ExecuteAsync(
                new AssetFavoriteUseCase.Parameter { Asset = SelectedAsset, IsFavorite = isFavorite });
        }

        private async void DeleteAsset()
        {
            await _deleteAssetUseCase.ExecuteAsync(
                new DeleteAssetUseCase.Parameter { Asset = SelectedAsset });
        }

        /// <summary>
        /// Inside the BLE wrapper, a new load starts only if LoadMeasurementsUseCase is not already
        /// running. It asks for a self test, closes the connection automatically, uses on-demand
        /// collection when the firmware has that feature, and passes the current nameplate so it
        /// can be restored.
        /// </summary>
        private async void PerformLoadMeasurements()
        {
            await BluetoothUtils.InvokeBleOperationAsync(async () =>
            {
                if (!LoadMeasurementsUseCase.IsExecuting())
                {
                    var parameter = new LoadMeasurementsUseCase.Parameter
                    {
                        Asset = SelectedAsset,
                        SelfTestRequest = true,
                        AutoConnectionClose = true,
                        MeasurementOnDemand = await SensorFeatureUtils.HasFeatureAsync(SelectedAsset.SensorType, SelectedAsset.FirmwareVersion, "OnDemandDataCollectionRequest"),
                        NameplateToBeRestored = new NameplateData(SelectedAsset.AssetProperties),
                        ApplyConnectionImprovmentConfig = true
                    };

                    await _loadMeasurementsUseCase.ExecuteAsync(parameter, this);
                }
            },
            SelectedAsset.SensorRange,
            true);

            // Runs after the wrapper's await completes, to resume the background scan.
            StartScanning();
        }

        /// <inheritdoc/>
        public void OnCommandProgress(string newStatus)
        {
        }

        /// <inheritdoc/>
        public async void OnMeasurementsSuccess(Domain.Sensors.Contracts.Jobs.LoadMeasurements.Result result)
        {
            if (result.MeasurementData != null)
            {
                await ReloadAllCardContents();
            }
        }

        /// <inheritdoc/>
        public void OnMeasurementsFail(string message)
        {
        }

        /// <summary>
        /// If raw data collection is not enabled, the user is told and the menu item is removed for
        /// this page. Otherwise a confirmation dialog runs inside the BLE wrapper, and the use case
        /// starts only on Ok.
        /// </summary>
        private async void RetrieveRawData()
        {
            if (!await SensorFeatureUtils.IsRawDataCollectionEnabled(SelectedAsset))
            {
                await Popup.ShowMessageAsync(Localization.GetString("Text_RawDataNotEnabled"), true, false);

                _menuManager.RemoveMenuItem(MenuDashboardAction.RetrieveRawData);
                return;
            }

            await BluetoothUtils.InvokeBleOperationAsync(async () =>
            {
                await Popup.ShowMessageAsync(Localization.GetString("Title_RetrieveRawData"), Localization.GetString("Confirmation_RetrieveRawData"),
                    Localization.GetString("Button_Cancel").ToUpper(), Localization.GetString("Text_Ok").ToUpper(), async result =>
                    {
                        if (result == DialogResult.Ok)
                        {
                            await _retrieveRawDataUseCase.ExecuteAsync(new RetrieveRawDataUseCase.Parameter
                            {
                                Asset = SelectedAsset
                            }, this);
                        }
                    }, false);
            },
            SelectedAsset.SensorRange,
            true);

            StartScanning();
        }

        /// <inheritdoc/>
        public async void OnRetrieveRawDataCompleted(bool isSuccessful)
        {
            // The menu item is removed whether or not retrieval succeeded. Only success shows a
            // message.
            _menuManager.RemoveMenuItem(MenuDashboardAction.RetrieveRawData);
            if (isSuccessful)
            {
                await Popup.ShowMessageAsync(Localization.GetString("Text_RawDataRetrieved"), true, false);
            }
        }

        /// <inheritdoc/>
        public async void OnRetrieveRawDataNotCompleted(string message)
        {
            // An empty or null message shows nothing.
            if (!string.IsNullOrEmpty(message))
            {
                await Popup.ShowMessageAsync(message, true, false);
            }
        }

        /// <summary>
        /// When nameplate editing and nameplate reading are both supported, the nameplate is read
        /// first and OnReadNameplateFinish opens the editor. If the BLE wrapper returns false, only
        /// asset values are edited. When reading is not supported, the editor opens directly, in
        /// mandatory mode only if editing is supported.
        /// </summary>
        private async void PerformEditMandatoryNameplateFields()
        {
            bool editNameplate = EditNameplatePageViewModel.IsSupported(SelectedAsset.SensorTypeKey);

            if (editNameplate && _readNameplateUseCase.IsSupported(SelectedAsset.SensorTypeKey))
            {
                if (!await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    // Unlike the measurement load, this passes AutoConnectionClose as false.
                    await _readNameplateUseCase.ExecuteAsync(new ReadNameplateUseCase.Parameter
                    {
                        Asset = SelectedAsset,
                        AutoConnectionClose = false,
                        NameplateToBeRestored = new NameplateData(SelectedAsset.AssetProperties),
                    }, this);
                },
                SelectedAsset.SensorRange,
                false))
                {
                    GoToEditAssetPage(false);
                }
            }
            else
            {
                GoToEditAssetPage(editNameplate);
            }
        }

        /// <inheritdoc/>
        public void OnReadNameplateFinish(Domain.Sensors.Contracts.Jobs.ReadNameplate.Result result)
        {
            // A successful read always opens the mandatory-value editor with the read nameplate.
            GoToEditAssetPage(true, result);
        }

        /// <inheritdoc/>
        public void OnReadNameplateFail()
        {
            // A failed read opens no editor and only resumes scanning.
            StartScanning();
        }

        /// <summary>
        /// Values from the read nameplate take priority, with the asset's own values as fallback.
        /// For example, without a result, Nameplate is null and FirmwareVersion and
        /// SensorIdentifier come from SelectedAsset. The parameters are kept in a field so OnStart
        /// can check for an update.
        /// </summary>
        private async void GoToEditAssetPage(bool editNameplate, Domain.Sensors.Contracts.Jobs.ReadNameplate.Result nameplateResult = null)
        {
            EditNameplateParameters.NameplateAction action = editNameplate ? EditNameplateParameters.NameplateAction.EditMandatoryValues
               : EditNameplateParameters.NameplateAction.EditAssetValues;

            _editNameplateParameters = new EditNameplateParameters
            {
                Action = action,
                Nameplate = nameplateResult?.Nameplate,
                FirmwareVersion = nameplateResult?.Firmware ?? SelectedAsset.FirmwareVersion,
                SensorIdentifier = nameplateResult?.DeviceId ?? SelectedAsset.DeviceID,
                Asset = SelectedAsset,
                Plant = _plant,
                SensorTypeKey = SelectedAsset.SensorTypeKey
            };

            await Navigation.GoPageAsync<IAddAssetPage>(_editNameplateParameters);
        }

        /// <summary>
        /// Opens the same edit page as the regreasing editor, only with a different Action. The
        /// plant is the one found by the last OnStart.
        /// </summary>
        private async void PerformEditOptionalNameplateFields()
        {
            _editNameplateParameters = new EditNameplateParameters
            {
                Action = EditNameplateParameters.NameplateAction.EditOptionalValues,
                Asset = SelectedAsset,
                Plant = _plant,
                SensorTypeKey = SelectedAsset.SensorTypeKey,
                FirmwareVersion = SelectedAsset.FirmwareVersion
            };

            await Navigation.GoPageAsync<IEditNameplatePage>(_editNameplateParameters);
        }

        private async void PerformEditRegreasingAdviceFields()
        {
            _editNameplateParameters = new EditNameplateParameters
            {
                Action = EditNameplateParameters.NameplateAction.EditRegreasing,
                Asset = SelectedAsset,
                Plant = _plant,
                SensorTypeKey = SelectedAsset.SensorTypeKey,
                FirmwareVersion = SelectedAsset.FirmwareVersion
            };

            await Navigation.GoPageAsync<IEditNameplatePage>(_editNameplateParameters);
        }

        /// <summary>
        /// On success, the sensor card, where the power saving field is built, is rebuilt through
        /// OnPowerSavingSuccess.
        /// </summary>
        private async void TooglePowerSaving()
        {
            await BluetoothUtils.InvokeBleOperationAsync(async () =>
            {
                await _setPowerSavingUseCase.ExecuteAsync(new SetPowerSavingUseCase.Parameter
                {
                    Asset = SelectedAsset,
                }, this);
            },
            SelectedAsset.SensorRange,
            true);

            StartScanning();
        }

        /// <inheritdoc/>
        public void OnPowerSavingSuccess()
        {
            ReloadSensorCardContent();
        }

        /// <inheritdoc/>
        public void OnPowerSavingFail()
        {
        }

        /// <summary>
        /// Writes the sensor configuration. OnWriteConfigSuccess then rebuilds the sensor card,
        /// which shows the measurement interval.
        /// </summary>
        private async void ChangeSensorConfig()
        {
            await BluetoothUtils.InvokeBleOperationAsync(async () =>
            {
                await _writeSensorConfigUseCase.ExecuteAsync(new WriteSensorConfigUseCase.Parameter
                {
                    Asset = SelectedAsset,
                }, this);
            },
            SelectedAsset.SensorRange,
            true);

            StartScanning();
        }

        /// <inheritdoc/>
        public void OnWriteConfigSuccess()
        {
            ReloadSensorCardContent();
        }

        /// <inheritdoc/>
        public void OnWriteConfigFail(string message)
        {
        }

        /// <summary>
        /// Writes the calibrated data. OnWriteCalibratedDataSuccess then rebuilds the asset card.
        /// </summary>
        private async void ChangeSensorCalibratedData()
        {
            await BluetoothUtils.InvokeBleOperationAsync(async () =>
            {
                await _writeSensorCalibratedDataUseCase.ExecuteAsync(new WriteSensorCalibratedDataUseCase.Parameter
                {
                    Asset = SelectedAsset,
                }, this);
            },
            SelectedAsset.SensorRange,
            true);

            StartScanning();
        }

        /// <inheritdoc/>
        public void OnWriteCalibratedDataSuccess()
        {
            ReloadAssetCardContent();
        }

        /// <inheritdoc/>
        public void OnWriteCalibratedDataFail()
        {
        }

        /// <summary>
        /// Notify firmware update of is it available
        /// </summary>
        /// <param name="isUserClickedUpdate">Requested by user from menu</param>
        private async void NotifyFirmwareUpdate(bool isUserClickedUpdate = false)
        {
            // Nothing happens unless an update is reported as available. An automatic call is also
            // suppressed while the postpone timestamp lies in the future. A call from the menu
            // always shows the dialog.
            if (SelectedAsset.FirmwareUpdate != null && SelectedAsset.FirmwareUpdate.UpdateAvailable)
            {
                if (isUserClickedUpdate || !IsFirmwareUpdateNotificationPostponed())
                {
                    await Popup.ShowMessageAsync(
                        isUserClickedUpdate ? Localization.GetString("Title_FirmwareUpdateNotes") : Localization.GetString("Title_FirmwareUpdateAvailable"),
                        Localization.GetString("Text_FirmwareUpdateAvailable"),
                        isUserClickedUpdate ? Localization.GetString("Button_Cancel").ToUpperInvariant() : Localization.GetString("Button_RemindMeLater").ToUpperInvariant(),
                        Localization.GetString("Button_UpdateSensorFirmware").ToUpperInvariant(), async result =>
                        {
                            if (result == DialogResult.Ok)
                            {
                                // The progress indicator stays up while UpdateFirmwareAsync runs
                                // its own confirmation and navigation.
                                await Popup.ShowProgressAsync();
                                await UpdateFirmwareAsync();
                                await Popup.HideProgressAsync();
                            }
                            else
                            {
                                // Only the automatic prompt postpones on cancel. Cancelling the
                                // menu prompt changes nothing.
                                if (!isUserClickedUpdate)
                                {
                                    PostponeFirmwareUpdateNotification();
                                }
                            }
                        }, isRequired: true);
                }
            }
        }

        /// <summary>
        /// Asks a second confirmation inside the BLE wrapper, then opens the firmware page with a
        /// completion callback. That callback reads ReloadDashboardResult and Asset from the same
        /// parameters object.
        /// </summary>
        private async Task UpdateFirmwareAsync()
        {
            await BluetoothUtils.InvokeBleOperationAsync(async () =>
            {
                await Popup.ShowMessageAsync(Localization.GetString("Text_Attention"),
                    Localization.GetString("FirmwareUpdate_WarningMessage"),
                    Localization.GetString("Button_Cancel").ToUpper(),
                    Localization.GetString("Text_Proceed").ToUpper(), async result =>
                    {
                        if (result == DialogResult.Ok)
                        {
                            var parameters = new FirmwareUpdateViewModel.Parameters { Asset = SelectedAsset };
                            await Navigation.GoPageAsync<IFirmwareUpdatePage>(parameters, () =>
                                OnFirmwareUpdateFinish(parameters));
                        }
                    }, isRequired: true);
            }, SelectedAsset.SensorRange, true);
        }

        /// <summary>
        /// Acts only when the firmware page set ReloadDashboardResult. It updates the firmware
        /// field, removes the update menu item if no further update exists, copies FirmwareUpdate
        /// onto SelectedAsset, and rebuilds every card.
        /// </summary>
        private async void OnFirmwareUpdateFinish(FirmwareUpdateViewModel.Parameters parameters)
        {
            if (parameters.ReloadDashboardResult)
            {
                // Update Firm Version on Card Field
                string firmVerStr = Localization.GetString("Text_FirmwareVersion");
                // The field is found by its localized name, so it depends on InitSensorCardContent
                // using the same Text_FirmwareVersion key.
                DashboardDataField firmVerCardField = _sensorDataSource.FirstOrDefault(p => p.Name == firmVerStr);
                firmVerCardField.Value = parameters.Asset.FirmwareVersion;

                // Remove Firmware Update menu itm if is is not available any more after update
                if (!(parameters.Asset.FirmwareUpdate?.UpdateAvailable ?? false))
                {
                    _menuManager.RemoveMenuItem(MenuDashboardAction.UpdateFirmware);
                }

                // Update instance
                SelectedAsset.FirmwareUpdate = parameters.Asset.FirmwareUpdate;
                await ReloadAllCardContents();
            }
        }

        private async void AddLabelAsync()
        {
            // Adding a label needs a network connection. Otherwise only a message is shown.
            if (Connectivity.IsNetworkAvailable())
            {
                await _addLabelUseCase.ExecuteAsync(SelectedAsset);
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Title_AddLabel"),
                   Localization.GetString("Error_NetworkNotAvailable"), null, null, null);
            }
        }

        /// <summary>
        /// Called from OnStart after the barcode page returns, and activates only if a code was
        /// returned. The field is cleared in every case, so a cancelled scan also ends the flow and
        /// CmdReadQRCode can open a new scan.
        /// </summary>
        private async void HandleQRCode()
        {
            if (_barcodeScanParameters?.QRCode != null)
            {
                await _activateSubscriptionUseCase.ExecuteAsync(new ActivateSubscriptionUseCase.Parameters
                {
                    ActivationCode = _barcodeScanParameters.QRCode,
                    SensorDetail = SelectedAsset.Sensor
                }, this);
            }

            _barcodeScanParameters = null;
        }

        /// <inheritdoc/>
        public void OnActivationSuccess(SensorSubscriptionDetailsResponse subscription)
        {
            // The returned subscription is stored on the sensor and the activation menu item is
            // removed. The sensor card is then rebuilt, so its subscription name and expiry date
            // rows reflect the new subscription.
            SelectedAsset.Sensor.Subscription = subscription;
            _menuManager.RemoveMenuItem(MenuDashboardAction.ActivateSubscription);
            ReloadSensorCardContent();
        }

        private async void AddEditPhoto()
        {
            // Nameplate pictures are offered along with asset pictures only when nameplate editing
            // is supported for this sensor type.
            RequestedPictureTypes requestedPictures = EditNameplatePageViewModel.IsSupported(SelectedAsset.SensorTypeKey)
               ? RequestedPictureTypes.Both : RequestedPictureTypes.Asset;

            await Navigation.GoPageAsync<IPictureListPage>(new AssetPictureParameters()
            {
                Asset = SelectedAsset,
                AssetTypeId = SelectedAsset.AssetType,
                AssetImageSet = SelectedAsset,
                RequestedPictureTypes = requestedPictures
            });
        }

        /// <inheritdoc/>
        public void OnAddEventSuccess(EventLogResponse response)
        {
            // An empty EventLogIDList gets the event's own ID, so the ID lookups used by dismiss,
            // comment and support can find it. For a null list, the null-conditional comparison is
            // false and nothing is added.
            if (response.EventLogIDList?.Count < 1)
            {
                response.EventLogIDList.Add(response.EventLogId);
            }

            // Inserting at index 0 keeps the newest-first order of the open events.
            _eventDataSource.Insert(0, response);
        }

        /// <summary>
        /// Needs a network connection first, then runs the use case inside the BLE wrapper. The
        /// result comes back through OnChangePasswordSuccess or OnChangePasswordFail.
        /// </summary>
        private async void ChangePasswordAsync()
        {
            if (Connectivity.IsNetworkAvailable())
            {
                await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    await _changePasswordUseCase.ExecuteAsync(new ChangePasswordUseCase.Parameter
                    {
                        Asset = SelectedAsset,
                    }, this);
                },
                SelectedAsset.SensorRange,
                true);
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Text_ChangePassword"),
                   Localization.GetString("Error_NetworkNotAvailable"));
            }
        }

        public async void OnChangePasswordSuccess()
        {
            // The success message hides itself after two seconds.
            await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_ChangePasswordSuccess"),
                autoHideTime: TimeSpan.FromSeconds(2));
        }

        public async void OnChangePasswordFail(string message)
        {
            // Shows the given message, or a default text when it is empty. Ok restarts the whole
            // flow, including the network check.
            await Popup.ShowMessageAsync(null,
                string.IsNullOrEmpty(message) ? Localization.GetString("Text_ChangePasswordFail") : message,
                null, null, result =>
                {
                    if (result == DialogResult.Ok)
                    {
                        ChangePasswordAsync();
                    }
                }, false);
        }

        /// <summary>
        /// Needs a network connection, then shows a warning naming the asset. On Proceed, the scan
        /// page opens filtered to the asset's current sensor type. The parameters are kept for
        /// OnStart.
        /// </summary>
        private async void ReplaceSensor()
        {
            if (!Connectivity.IsNetworkAvailable())
            {
                await Popup.ShowMessageAsync(Localization.GetString("Text_Error"),
                    Localization.GetString("Error_NetworkNotAvailable"));
                return;
            }

            // Show warning
            await Popup.ShowMessageAsync(Localization.GetString("Title_ReplaceSensor"),
                String.Format(Localization.GetString("Text_ReplaceSensorDescription"), SelectedAsset.AssetName),
                Localization.GetString("Button_Cancel").ToUpper(),
                Localization.GetString("Text_Proceed").ToUpper(),
                async result =>
                {
                    if (result == DialogResult.Ok)
                    {
                        _scanSensorParameters = new ScanSensorParameters()
                        {
                            AssetCurrent = SelectedAsset,
                            Title = Localization.GetString("Text_ReplaceSensor"),
                            FilterBySensorTypes = new[] { SelectedAsset.SensorType },
                            Action = ScanSensorParameters.ScanSensorAction.ReplaceSensor
                        };

                        await Navigation.GoPageAsync<ISensorScanPage>(_scanSensorParameters);
                    }
                }, isRequired: false);
        }

        private async void OpenSparePartsPage()
        {
            if (Connectivity.IsNetworkAvailable())
            {
                // The spare parts page receives only the asset's serial number.
                await Navigation.GoPageAsync<ISparePartsInformationPage>(SelectedAsset.SerialNumber);
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Text_SparePartsInfo"),
                    Localization.GetString("Error_NetworkNotAvailable"));
            }
        }

        private async void OpenTrendDataPage()
        {
            if (Connectivity.IsNetworkAvailable())
            {
                // The trend page receives the whole asset object.
                await Navigation.GoPageAsync<ITrendDataPage>(SelectedAsset);
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Title_TrendData"),
                    Localization.GetString("Error_NetworkNotAvailable"));
            }
        }

        /// <summary>
        /// Needs a network connection and runs inside the BLE wrapper without a callback, so no
        /// card is reloaded afterwards.
        /// </summary>
        public async void StartDirectionCalibrationAsync()
        {
            if (Connectivity.IsNetworkAvailable())
            {
                await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    await _calibrateRotationDirectionUseCase.ExecuteAsync(new CalibrateRotatingDirectionUseCase.Parameter
                    {
                        Asset = SelectedAsset
                    });
                },
                SelectedAsset.SensorRange,
                true);
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Title_RequestSupport"),
                    Localization.GetString("Error_NetworkNotAvailable"));
            }
        }

        /// <summary>
        /// Records the signed-in user's ID and email address as the responsible person. It needs a
        /// network connection and runs inside the BLE wrapper without a callback.
        /// </summary>
        public async void TakeResponsibilityAsync()
        {
            if (Connectivity.IsNetworkAvailable())
            {
                await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    await _takeResponsibilityUseCase.ExecuteAsync(new TakeResponsibilityUseCase.Parameter
                    {
                        Asset = SelectedAsset,
                        AssetResponsibleId = SessionStore.AuthSession.UserId,
                        AssetResponsibleName = SessionStore.EmailAddress
                    });
                },
                SelectedAsset.SensorRange,
                true);
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Text_Error"),
                    Localization.GetString("Error_NetworkNotAvailable"));
            }
        }

        /// <summary>
        /// Unlike ReplaceSensor, there is no network check, and the navigation itself runs inside
        /// the BLE wrapper.
        /// </summary>
        private async void SetMasterSlaveSynchronization()
        {
            await BluetoothUtils.InvokeBleOperationAsync(async () =>
            {
                // The parameters are kept in a field so OnStart can react to IsSensorDataChanged
                // when the scan page returns. The scan is limited to SmartSensors: the master is
                // the motor's SmartSensor, whose speed the pump's sensor takes.
                _scanSensorParameters = new ScanSensorParameters()
                {
                    AssetCurrent = SelectedAsset,
                    Title = Localization.GetString("Text_SyncSpeed"),
                    FilterBySensorTypes = new[] { SensorType.SmartSensor },
                    Action = ScanSensorParameters.ScanSensorAction.SyncMasterSlave
                };

                await Navigation.GoPageAsync<ISensorScanPage>(_scanSensorParameters);
            },
            SelectedAsset.SensorRange,
            true);
        }

        /// <summary>
        /// Initialize all cards
        /// </summary>
        private async Task InitCards()
        {
            // Fixes the order of the cards on the dashboard. The cards are added empty and filled
            // by InitCardDataSources.
            _dashboardCards.AddAll(new[]
                                   {
                new DashboardCard(DashboardCardType.Event, _eventDataSource),
                new DashboardCard(DashboardCardType.HealthParameter, _healthParameterDataSource),
                new DashboardCard(DashboardCardType.OperationalParameter, _operationalParameterDataSource),
                new DashboardCard(DashboardCardType.Asset, _assetDataSource),
                new DashboardCard(DashboardCardType.Sensor, _sensorDataSource),
                new DashboardCard(DashboardCardType.History, _historyDataSource)
            });

            await InitCardDataSources();
        }

        /// <summary>
        /// Open events come from the local event repository, sorted newest first by
        /// EventLogCreatedOn and then by MeasurementCreatedOn. This method sets SkipEventCard only
        /// to true and never back to false.
        /// </summary>
        private async Task InitEventsCardContent()
        {
            // Get Active Events
            IEnumerable<EventLogResponse> assetEvents = await _eventRepo.FindAllAsync(p => p.AssetID == SelectedAsset.AssetID && p.IsClosed == false);

            if (assetEvents.Any())
            {
                _eventDataSource.AddAll(
                    assetEvents.OrderByDescending(e => e.EventLogCreatedOn).ThenByDescending(e => e.MeasurementCreatedOn));
            }
            else
            {
                SkipEventCard = true;
            }
        }

        private void InitHealthParametersCardContent()
        {
            List<DashboardDataField> healthParameters = CreateAssetParametersList(true);
            _healthParameterDataSource.AddAll(healthParameters);
        }

        private void InitOperationalParametersCardContent()
        {
            List<DashboardDataField> operationalParameters = CreateAssetParametersList(false);
            _operationalParameterDataSource.AddAll(operationalParameters);
        }

        /// <summary>
        /// Selects the visible measurements whose health flag matches the argument, then sorts them
        /// by sequence number. A health status applies only to health parameters with a HealthCode,
        /// and others get Undefined. Calibration is included only when enabled. The result is null
        /// when the asset has no Measurements list.
        /// </summary>
        private List<DashboardDataField> CreateAssetParametersList(bool isHealthParameter)
        {
            return SelectedAsset.Measurements?
               .Where(p => p.IsHealthParameter == isHealthParameter && p.IsVisible)
               .Select(p => new DashboardDataField
               {
                   Name = Localization.GetString(p.MeasurementTypeCode) ?? p.MeasurementTypeName,
                   Value = _measurementUnitUtils.GetConvertedValue(p.MeasurementValue, p.MeasurementTypeUnitGroupID),
                   Status = isHealthParameter && p.HealthStatus?.HealthCode != null ? p.HealthStatus.HealthCode : AssetHealthStatus.Undefined,
                   Metric = _measurementUnitUtils.GetUnitSymbol(p.MeasurementTypeUnitGroupID),
                   Format = AssetUtils.CreateFormatForPrecision(p.MeasurementTypePrecision),
                   Calibration = p.IsCalibrationEnabled ? p.MeasurementCalibration : null,
                   QualityFlag = p.QualityFlag,
                   DataType = NameplateDataType.Decimal,
                   SequenceNo = p.MeasurementTypeSequenceNo
               })?
               .OrderBy(p => p.SequenceNo).ToList();
        }

        // Initialize the Asset Info Card
        private async void InitAssetCardContent()
        {
            // Being async void, this method returns to its caller at the first await below. The
            // mandatory and optional lists are therefore filled after OnStart or
            // InitCardDataSources has moved on.
            _assetDataSource.AssetType = Localization.GetString(AssetUtils.BuildAssetTypeKey(SelectedAsset)) ?? SelectedAsset.AssetTypeName;
            _assetDataSource.SerialNumber = SelectedAsset.SerialNumber;
            _assetDataSource.Description = SelectedAsset.Description;

            // Only properties enabled for this asset type are shown. Each one is looked up in the
            // asset's own values by AssetPropertyType, and a missing value shows as "-".
            if (SelectedAsset.AssetProperties != null)
            {
                var assetProperties = await _packageDropRepo.GetEnabledAssetPropertiesAsync(SelectedAsset.AssetType);
                if (assetProperties != null && assetProperties.Any())
                {
                    var mandatoryFields = new List<DashboardDataField>();
                    var optionalFields = new List<DashboardDataField>();

                    foreach (PackageDropAssetProperty prop in assetProperties)
                    {
                        string propertyVal = SelectedAsset?.AssetProperties?
                           .FirstOrDefault(p => p.AssetPropertyType == prop.AssetPropertyType)?.AssetPropertyValue;

                        int? measUnitGroupId = prop.MeasurementUnitGroup?.MeasurementUnitGroupID;
                        var cardField = new DashboardDataField
                        {
                            Name = Localization.GetString(prop.AssetPropertyType) ?? prop.AssetPropertyName ?? "-",
                            Value = _measurementUnitUtils.GetConvertedValue(propertyVal, measUnitGroupId) ?? "-",
                            Metric = _measurementUnitUtils.GetUnitSymbol(measUnitGroupId),
                            Format = AssetUtils.CreateFormatForPrecision(prop.AssetPropertyPrecision),
                            DataType = NameplateDataTypeConverter.ToNameplateDataType(prop.AssetPropertyDataType),
                            SequenceNo = prop.AssetPropertySequenceNr
                        };

                        // The split follows the property definition's IsMandatory flag, not
                        // whether the asset has a value.
                        if (prop.IsMandatory)
                        {
                            mandatoryFields.Add(cardField);
                        }
                        else
                        {
                            optionalFields.Add(cardField);
                        }
                    }

                    // Pads the mandatory list to an even count for the two-column layout. For
                    // example, 3 fields give 2 - 1 = 1, so one null slot is added, making 4. For 4
                    // fields or 0 fields, diff is 2 and nothing is added.
                    const int cardTwoColumnsCount = 2;
                    int diff = cardTwoColumnsCount - (mandatoryFields.Count % cardTwoColumnsCount);
                    if (diff < 2)
                    {
                        for (var i = 0; i < diff; i++)
                        {
                            mandatoryFields.Add(null);
                        }
                    }

                    // Sorting by p == null puts real fields first, because false sorts before
                    // true. The padding slot therefore ends up last, and the real fields follow
                    // SequenceNo.
                    _assetDataSource.MandatoryValues.AddAll(mandatoryFields.OrderBy(p => p == null).ThenBy(p => p?.SequenceNo));
                    _assetDataSource.OptionalValues.AddAll(optionalFields.OrderBy(p => p.SequenceNo));
                }
            }
        }

        /// <summary>
        /// Fixed rows come first in a set order, and their SequenceNo is not used. The variable
        /// rows that follow are gathered into destinationDataSource and sorted by SequenceNo before
        /// being appended.
        /// </summary>
        private void InitSensorCardContent()
        {
            // Display static data - not set from sensor
            _sensorDataSource.Add(new DashboardDataField
            {
                Name = Localization.GetString("Text_SensorIdentifier"),
                Value = SelectedAsset.Sensor?.SensorIdentifier,
                DataType = NameplateDataType.String
            });


            _sensorDataSource.Add(new DashboardDataField
            {
                Name = Localization.GetString("Text_FirmwareVersion"),
                Value = SelectedAsset.FirmwareVersion,
                Format = "F1",
                DataType = NameplateDataType.String
            });

            _sensorDataSource.Add(new DashboardDataField
            {
                Name = Localization.GetString("Text_HardwareRevision"),
                Value = SelectedAsset.Sensor?.Hardware?.HardwareRevisionName,
                DataType = NameplateDataType.String
            });

            _sensorDataSource.Add(new DashboardDataField
            {
                Name = Localization.GetString("Text_SubscriptionName"),
                Value = SelectedAsset.Sensor?.Subscription?.SubscriptionLevel?.Description,
                DataType = NameplateDataType.String
            });

            // Comparing with false skips the expiry row when the sensor, the subscription or the
            // flag is null.
            if (SelectedAsset.Sensor?.Subscription?.IsBasicSubscription == false)
            {
                _sensorDataSource.Add(new DashboardDataField
                {
                    Name = Localization.GetString("Text_SubscriptionExpirationDate"),
                    Value = SelectedAsset.Sensor?.Subscription?.EndDate != null
                            ? SelectedAsset.Sensor?.Subscription?.EndDate.ToLocalTime().ToStringCultureSafe()
                            : string.Empty,
                    DataType = NameplateDataType.String
                });
            }

            // Display changible values - could be set from sensor
            var destinationDataSource = new List<DashboardDataField>();
            // Only visible sensor properties are shown. The name uses the localized property key,
            // falling back to PropertyName.
            var sensorFieldsToBeShownOnDashboard = SelectedAsset.Sensor?.Properties?
               .Where(p => p.PropertyIsVisible).Select(p =>
               new DashboardDataField
               {
                   Name = Localization.GetString(p.PropertyKey) ?? p.PropertyName,
                   Value = p.PropertyValue,
                   DataType = NameplateDataTypeConverter.ToNameplateDataType(p.PropertyDataType),
                   SequenceNo = p.PropertyKeySequenceNo
               });

            destinationDataSource.AddAll(sensorFieldsToBeShownOnDashboard);
            // HasMenuItem reads the menu built earlier in OnCreate, so this row depends on that
            // order.
            if (_menuManager.HasMenuItem(MenuDashboardAction.SetMeasurementInterval))
            {
                // Field only shown when menu item configuration available - compatibility with old sensor that not support configuration
                TimeSpan interval = SensorFeatureUtils.GetMeasurementInterval(SelectedAsset, out int intervalSequenceNumber);

                destinationDataSource.Add(new DashboardDataField
                {
                    Name = Localization.GetString("Item_MeasurementInterval"),
                    Value = interval.TimeSpanToReadableFormat(),
                    SequenceNo = intervalSequenceNumber
                });
            }

            // When power saving is enabled, Detail carries the weekly schedule; when disabled, it
            // stays null.
            if (_menuManager.HasMenuItem(MenuDashboardAction.ActivatePowerSaving))
            {
                // Field only shown when menu item configuration available - compatibility with old sensor that not support power saving
                PowerSavingConfig config = SensorFeatureUtils.GetPowerSavingConfiguration(SelectedAsset, out int sequenceNumber);
                string isEnabled;
                object weekConfig = null;
                if (!config.IsEnabled)
                {
                    isEnabled = Localization.GetString("Item_PowerSavingDisabled");
                }
                else
                {
                    isEnabled = Localization.GetString("Item_PowerSavingEnabled");
                    weekConfig = config.WeeklySchedule;
                }
                destinationDataSource.Add(new DashboardDataField
                {
                    Name = Localization.GetString("Item_PowerSaving"),
                    Value = isEnabled,
                    Detail = weekConfig,
                    SequenceNo = sequenceNumber
                });
            }

            // This row needs both the menu item and a non-null measured current. Its value shows
            // "-" if the second lookup returns null.
            bool measuredCurrentMenuShown = _menuManager.HasMenuItem(MenuDashboardAction.SetMeasuredCurrent);
            var measuredCurrent = SensorFeatureUtils.GetMeasuredCurrent(SelectedAsset, out int measuredCurrentSeqNumber);

            if (measuredCurrentMenuShown && measuredCurrent != null)
            {
                // Field only shown when menu item configuration available - compatibility with old sensor that not support configuration
                destinationDataSource.Add(new DashboardDataField
                {
                    Name = Localization.GetString("Item_MeasuredCurrent"),
                    Value = SensorFeatureUtils.GetMeasuredCurrent(SelectedAsset, out measuredCurrentSeqNumber) ?? "-",
                    Metric = _measurementUnitUtils.GetUnitSymbol(MeasurementUnitUtils.AmpereUnitGroupId),
                    Format = "F1",
                    SequenceNo = measuredCurrentSeqNumber
                });
            }

            // Extra Features
            SensorFeatureValueRequest masterMotorSynchIdFeature = SensorFeatureUtils.GetFeature(SelectedAsset, "MasterMotorSensorIdentifier");

            // The master motor row appears only when the feature has a value. A missing sequence
            // number falls back to int.MaxValue, which sorts the row last.
            if (masterMotorSynchIdFeature?.FeatureValue != null)
            {
                // Specific Features - can show only if has data
                destinationDataSource.Add(new DashboardDataField
                {
                    Name = Localization.GetString("Item_MasterMotorIdentifier"),
                    Value = masterMotorSynchIdFeature?.FeatureValue,
                    SequenceNo = masterMotorSynchIdFeature?.FeatureKeySequenceNo ?? int.MaxValue
                });
            }

            // The speed sync row appears only when the feature exists and its value parses as
            // true. It shows a localized Enabled text rather than the raw value.
            SensorFeatureValueRequest enableSpeedSyncFeature = SensorFeatureUtils.GetFeature(SelectedAsset, "EnableSpeedSync");
            bool isSpeedSyncEnabled = ParseUtils.ParseBoolean(enableSpeedSyncFeature?.FeatureValue?.ToString());
            if (enableSpeedSyncFeature != null && isSpeedSyncEnabled)
            {
                // Specific Features - can show only if has data
                destinationDataSource.Add(new DashboardDataField
                {
                    Name = Localization.GetString("Item_IsSpeedSyncEnabled"),
                    Value = Localization.GetString("Text_Enabled"),
                    SequenceNo = enableSpeedSyncFeature?.FeatureKeySequenceNo ?? int.MaxValue
                });
            }

            // LINQ's OrderBy is stable, so rows with equal SequenceNo keep the order in which they
            // were added above.
            _sensorDataSource.AddAll(destinationDataSource.OrderBy(p => p.SequenceNo));
        }

        /// <summary>
        /// Clears every card source before refilling them all. SkipEventCard is not reset, so here
        /// it can only change to true.
        /// </summary>
        private async Task ReloadAllCardContents()
        {
            ClearCardDataSources();
            await InitCardDataSources();
        }

        /// <summary>
        /// Rebuilds only the sensor card.
        /// </summary>
        private void ReloadSensorCardContent()
        {
            _sensorDataSource.Clear();
            InitSensorCardContent();
        }

        /// <summary>
        /// Rebuilds only the nameplate lists. InitAssetCardContent overwrites the asset type,
        /// serial number and description.
        /// </summary>
        private void ReloadAssetCardContent()
        {
            _assetDataSource.MandatoryValues.Clear();
            _assetDataSource.OptionalValues.Clear();
            InitAssetCardContent();
        }

        /// <summary>
        /// The parameter, asset and sensor builders run synchronously or unawaited, while events
        /// and history are awaited in that order.
        /// </summary>
        private async Task InitCardDataSources()
        {
            InitHealthParametersCardContent();
            InitOperationalParametersCardContent();
            InitAssetCardContent();
            InitSensorCardContent();
            await InitEventsCardContent();
            await InitHistoryCardContent();
        }

        /// <summary>
        /// The asset card's scalar fields are left as they are here. The following init overwrites
        /// them.
        /// </summary>
        private void ClearCardDataSources()
        {
            _eventDataSource.Clear();
            _healthParameterDataSource.Clear();
            _operationalParameterDataSource.Clear();
            _assetDataSource.MandatoryValues.Clear();
            _assetDataSource.OptionalValues.Clear();
            _sensorDataSource.Clear();
            _historyDataSource.Clear();
        }

        /// <summary>
        /// Closed events are loaded newest first, with the same ordering as the open events. An
        /// empty result leaves history empty, and nothing else changes.
        /// </summary>
        private async Task InitHistoryCardContent()
        {
            // Get History of Closed Events
            IEnumerable<EventLogResponse> closedEvents = await _eventRepo.FindAllAsync(p => p.AssetID == SelectedAsset.AssetID && p.IsClosed == true);

            if (closedEvents.Any())
            {
                _historyDataSource.AddAll(closedEvents.OrderByDescending(e => e.EventLogCreatedOn)
                   .ThenByDescending(e => e.MeasurementCreatedOn));
            }
        }

        /// <summary>
        /// A PlantID of 0 means no numeric ID is set, so the plant is found by PlantUniqueID
        /// instead.
        /// </summary>
        private async Task<PlantResponse> FindPlant(AssetExtendedResponse asset)
        {
            return asset.PlantID == 0
                ? await _plantRepository.FindAsync(p => p.UniqueID == asset.PlantUniqueID)
                : await _plantRepository.FindAsync(p => p.PlantID == asset.PlantID);
        }

        #region Firmware Update Notification Timestamp def

        /// <summary>
        /// Verifies if Firware Update Notification was postponed by user
        /// </summary>
        /// <returns>True if postponed, false otherwise</returns>
        private bool IsFirmwareUpdateNotificationPostponed()
        {
            // Compares the stored timestamp with the local current time.
            return LocalStorage.GetData<DateTime>("UserFirmwareUpdatePostponeTimestamp") > DateTime.Now;
        }

        /// <summary>
        /// Postpone the firmware update notification to another day (in order to not bother the user)
        /// </summary>
        private void PostponeFirmwareUpdateNotification()
        {
            // Moves the timestamp one day ahead. For example, postponing at 09:00 suppresses
            // automatic prompts until 09:00 the next day.
            LocalStorage.PutData<DateTime>("UserFirmwareUpdatePostponeTimestamp", DateTime.Now.AddDays(1));
        }

        #endregion Firmware Update Notification Timestamp def
        #region Properties

        public ObservableCollection<MenuItemModel> MenuItems => _menuItems;

        /// <summary>
        /// Gets or sets the selected asset for dashboard view
        /// </summary>
        public AssetExtendedResponse SelectedAsset
        {
            // Stored in the base class property bag under the key "SelectedAsset".
            get { return Get<AssetExtendedResponse>("SelectedAsset"); }
            set { Set(value, "SelectedAsset"); }
        }

        /// <summary>
        /// Gets the cards shown on the dashboard
        /// </summary>
        public ObservableCollection<DashboardCard> DashboardCards => _dashboardCards;

        /// <summary>
        /// Set to true when there are no open events, then overwritten by ShowHealthStatusCard at
        /// the end of OnCreate.
        /// </summary>
        public bool SkipEventCard
        {
            get { return Get<bool>("SkipEventCard"); }
            set { Set(value, "SkipEventCard"); }
        }

        #endregion Properties
    }
}
