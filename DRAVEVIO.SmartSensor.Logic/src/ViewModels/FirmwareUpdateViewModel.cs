/*
 * Runs a sensor firmware update as an ordered chain of steps on one Flow, built and started in
 * OnCreate. Most step methods start one asynchronous sensor use case. The matching callback calls
 * Next on success, or opens a retry popup whose answer calls Retry or Fail on the flow. Data
 * gathered by early steps is kept in fields and read by later steps and their ExecuteIf
 * predicates: the firmware file, the clear flags, the measurement result and the sensor config
 * read before flashing. UpdateState, UpdateStatusText and UpdateProgressPercentage report
 * progress, and FinishWithSuccess or FinishWithFail show the outcome before navigating back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.FactoryReset;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Implements the callback interface of every sensor use case it starts, so this one instance
    /// receives each result and feeds it into the single flow.
    /// </summary>
    public class FirmwareUpdateViewModel : PageBaseViewModel,
        LoadMeasurementsUseCase.ICallback,
        ReadSensorConfigUseCase.ICallback,
        WriteFirmwareUseCase.ICallback,
        WriteSensorConfigUseCase.ICallback,
        WriteNameplateUseCase.ICallback,
        ScanAndConnectSensorUseCase.ICallback,
        WriteTimeUseCase.ICallback,
        ResetSensorUseCase.ICallback
    {
        private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
        private readonly WriteFirmwareUseCase _writeFirmwareUseCase;
        private readonly EditAssetUseCase _editAssetUseCase;
        private readonly WriteNameplateUseCase _writeNameplateUseCase;
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;
        private readonly WriteTimeUseCase _writeTimeUseCase;
        private readonly ScanAndConnectSensorUseCase _scanAndConnectSensorUseCase;
        private readonly ResetSensorUseCase _resetSensorUseCase;

        /// <summary>
        /// Built once in OnCreate; every step method and callback advances, retries or ends this
        /// same instance.
        /// </summary>
        private Flow _firmwareUpdateFlow;
        private Parameters _parameters;
        private FirmwareFileResponse _firmwareFile;
        /// <summary>
        /// Set in GetFwFile before it calls Next, so the predicates of the later steps, which read
        /// it, only run once it has been assigned.
        /// </summary>
        private IEnumerable<FirmwareUpdateClearFlag> _clearFlags;
        /// <summary>
        /// Set only when the user confirms closing; after that, retry popups and result popups are
        /// suppressed.
        /// </summary>
        private bool _isCancelled;
        /// <summary>
        /// Tells the write-firmware state callback, which serves both passes, whether the
        /// flashloader pass or the firmware pass is running.
        /// </summary>
        private bool _isFlashLoaderUpdating;

        /// <summary>
        /// Captured before flashing; supplies the sensor's version for the match check and the
        /// nameplate to restore afterwards.
        /// </summary>
        private LoadMeasurements.Result _cachedMeasurementResult;
        /// <summary>
        /// Holds the first config read, taken before flashing, and stays set so that the second
        /// read can tell itself apart from the first.
        /// </summary>
        private SensorConfigData _cachedSensorConfig;
        /// <summary>
        /// Built by the second read: the post-update config with three values carried over from the
        /// first read.
        /// </summary>
        private SensorConfigData _sensorConfigToBeWritten;

        public double UpdateProgressPercentage
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public string UpdateStatusText
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public UpdateFirmwareState UpdateState
        {
            get { return Get<UpdateFirmwareState>(); }
            set { Set(value); }
        }

        public AssetTypeId AssetType
        {
            get { return Get<AssetTypeId>(); }
            set { Set(value); }
        }


        public FirmwareUpdateViewModel()
        {
            _loadMeasurementsUseCase = new LoadMeasurementsUseCase(ApiInvoker, Localization);
            _writeFirmwareUseCase = new WriteFirmwareUseCase(ApiInvoker, Localization);
            _writeNameplateUseCase = new WriteNameplateUseCase(ApiInvoker);
            _readSensorConfigUseCase = new ReadSensorConfigUseCase(ApiInvoker);
            _writeSensorConfigUseCase = new WriteSensorConfigUseCase(ApiInvoker, Popup, Localization);
            _writeTimeUseCase = new WriteTimeUseCase(ApiInvoker);
            _editAssetUseCase = new EditAssetUseCase(ApiInvoker);
            _scanAndConnectSensorUseCase = new ScanAndConnectSensorUseCase(ApiInvoker);
            _resetSensorUseCase = new ResetSensorUseCase(ApiInvoker);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // navigationData must be a Parameters with a non-null Asset, because the next line
            // dereferences it.
            _parameters = navigationData as Parameters;
            AssetType = _parameters.Asset.AssetType;
            // The flow is built only after _parameters is set, because its steps and predicates
            // read it. Start receives the two handlers that end the update.
            _firmwareUpdateFlow = FirmwareUpdateFlow();
            _firmwareUpdateFlow.Start(FinishWithSuccess, FinishWithFail);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Stops the sensor use cases that the flow steps may have started.
            _loadMeasurementsUseCase.Stop();
            _writeFirmwareUseCase.Stop();
            _writeNameplateUseCase.Stop();
            _readSensorConfigUseCase.Stop();
            _writeTimeUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
            _scanAndConnectSensorUseCase.Stop();
            _resetSensorUseCase.Stop();
        }

        public override async void OnBackRequested()
        {
            // Pump assets in the blocked firmware range only get an informational popup. Every
            // other case asks for confirmation first.
            if (!IsCancelAllowed())
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("FirmwareUpdate_CancelNotAllowed"), null, Localization.GetString("Button_OK"));
            }
            else
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("FirmwareUpdate_CloseText"),
                    Localization.GetString("Button_No"), Localization.GetString("Button_Yes"),
                    delegate(DialogResult result)
                    {
                        // Yes is the dialog's OK choice; No leaves the update running and does not
                        // mark it cancelled.
                        if (result == DialogResult.Ok)
                        {
                            // Marking the update cancelled first means any popup that a late
                            // failure or finish would open is skipped.
                            _isCancelled = true;
                            base.OnBackRequested();
                        }
                    });
            }
        }

        private Flow FirmwareUpdateFlow()
        {
            // ReadSensorConfig appears twice under the same predicate: once before flashing, to
            // cache the old config, and once after, to fetch the new one. WaitForRebooting
            // reconnects after the flashloader write, after the firmware write and after the trend
            // reset. The wait after the firmware write becomes optional when no trend erase
            // follows, and all restore steps at the end are optional.
            return Flow.CreateFlow(
                FlowTask.New(GetFwFile),
                FlowTask.New(ReadMeasurements),
                FlowTask.New(CheckIfFwVersionMatching),
                FlowTask.New(ReadSensorConfig).ExecuteIf(IsReadConfigRequired),
                FlowTask.New(WriteFlashloaderFile).ExecuteIf(IsWriteFlashloaderRequired),
                FlowTask.New(WaitForRebooting).ExecuteIf(IsWriteFlashloaderRequired),
                FlowTask.New(WriteFirmwareFile),
                FlowTask.New(UploadNewFwVersionToBackend),
                FlowTask.New(WaitForRebooting).OptionalIf(() => !IsEraseTrendDataRequired()),
                FlowTask.New(ResetTrendData).ExecuteIf(IsEraseTrendDataRequired),
                FlowTask.New(WaitForRebooting).ExecuteIf(IsEraseTrendDataRequired).Optional(),
                FlowTask.New(RestoreNameplate).ExecuteIf(IsRestoreNameplateRequired).Optional(),
                FlowTask.New(ReadSensorConfig).ExecuteIf(IsReadConfigRequired).Optional(),
                FlowTask.New(RestoreSensorConfig).ExecuteIf(IsRestoreConfigRequired).Optional(),
                FlowTask.New(RestoreTime).ExecuteIf(IsRestoreTimeRequired).Optional());
        }

        private async void GetFwFile()
        {
            // Null-conditional access: an asset without a pending firmware update yields null and
            // falls through to Fail below.
            var firmwareId = _parameters?.Asset?.FirmwareUpdate?.UpdateFirmwareID;
            if (firmwareId != null)
            {
                _firmwareFile =
                    await
                        new FirmwareFileRepository().FindAsync(p => p.FirmwareId == firmwareId);
                var firmwareDetails =
                    await
                        new FirmwareDetailsRepository().FindAsync(p => p.FirmwareID == firmwareId);

                if (_firmwareFile != null)
                {
                    // Properties are resolved per sensor type key, so the same firmware file can
                    // produce different clear flags for different sensors.
                    var firmwareProperties = DependencyManager.ResolveKeyed<IFirmwareProperties>(_parameters.Asset.SensorTypeKey);
                    _clearFlags = firmwareProperties?.GetFirmwareUpdateClearFlags(_firmwareFile, firmwareDetails);

                    _firmwareUpdateFlow.Next();
                }
            }
            // Reached when there is no firmware ID or the file is not stored locally. Fail without
            // a reason makes FinishWithFail show the generic failure text.
            if (_firmwareFile == null)
            {
                _firmwareUpdateFlow.Fail();
            }
        }

        private async void ReadMeasurements()
        {
            UpdateState = UpdateFirmwareState.ReadingMeasurements;
            UpdateFirmwareStateAndText(State.Connecting);
            // AutoConnectionClose is false, so the connection stays open for the steps that
            // follow. The result arrives in OnMeasurementsSuccess or OnMeasurementsFail.
            await _loadMeasurementsUseCase.ExecuteAsync(new LoadMeasurementsUseCase.Parameter
            {
                Asset = _parameters.Asset,
                NameplateToBeRestored = new NameplateData(_parameters.Asset.AssetProperties),
                SelfTestRequest = false,
                AutoConnectionClose = false,
                ShowErrorMessages = false,
                MeasurementOnDemand = false,
            }, this);
        }

        /// <summary>
        /// Example: "Writing 42%" contains a digit and becomes "Writing 42%..."; "Connecting" has
        /// no digit and is dropped, so the previous text stays. A null status is ignored.
        /// </summary>
        public void OnCommandProgress(string newStatus)
        {
            //gets spammed by a lot status updates that don't show progress percentage, filter them out for a less flickery status
            if (newStatus != null &&
                Regex.IsMatch(newStatus, @"\d"))
            {
                UpdateStatusText = newStatus + "...";
            }
        }

        void LoadMeasurementsUseCase.ICallback.OnMeasurementsSuccess(LoadMeasurements.Result result)
        {
            // Cached before Next, because the next step, CheckIfFwVersionMatching, reads it
            // immediately.
            _cachedMeasurementResult = result;
            _firmwareUpdateFlow.Next();
        }

        void LoadMeasurementsUseCase.ICallback.OnMeasurementsFail(string message)
        {
            // This is the only failure callback that passes its own message to the retry popup.
            ShowRetryPopup("Dialog_Title_Retry_Load_Measurement", message);
        }

        private async void CheckIfFwVersionMatching()
        {
            var sensorFwVersion = _cachedMeasurementResult.FirmwareVersion;
            Logger.Log("Asset.FirmwareVersion=" + _parameters.Asset.FirmwareVersion + " Sensor.FirmwareVersion=" + sensorFwVersion);
            // Continues only when the version recorded for the asset equals the version the sensor
            // reported.
            if (_parameters.Asset.FirmwareVersion.Equals(sensorFwVersion))
            {
                _firmwareUpdateFlow.Next();
            }
            else
            {
                // On a mismatch, the sensor's actual version is posted first. The flow then fails
                // with a specific string, which FinishWithFail shows instead of the generic text.
                await PostFirmwareVersionAsync(sensorFwVersion);
                _firmwareUpdateFlow.Fail(Localization.GetString("FirmwareUpdate_FirmwareVersionMismatch"));
            }
        }

        /// <summary>
        /// Runs twice in the flow. OnReadConfigSuccess uses _cachedSensorConfig to decide whether
        /// this is the read before flashing or the read after it.
        /// </summary>
        private async void ReadSensorConfig()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_ReadingSensorConfig");
            UpdateState = UpdateFirmwareState.ReadingSensorConfig;
            await _readSensorConfigUseCase.ExecuteAsync(new ReadSensorConfigUseCase.Parameter
            {
                Asset = _parameters.Asset,
                AutoConnectionClose = false,
                ShowErrorMessages = false,
            }, this);
        }

        private bool IsReadConfigRequired()
        {
            // Needs both the TagConfig clear flag and read support for the sensor type.
            // IsRestoreConfigRequired reuses this check.
            return _clearFlags.Contains(FirmwareUpdateClearFlag.TagConfig) &&
                   _readSensorConfigUseCase.IsSupported(_parameters.Asset.SensorTypeKey);
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigSuccess(ReadConfig.Result result)
        {
            // The first call caches the config from before the update.
            if (_cachedSensorConfig == null)
            {
                _cachedSensorConfig = result.SensorConfig;
            }
            else
            {
                // The second call takes the post-update config and copies back the measurement
                // interval and both tag counters from the cached one. Every other field keeps the
                // value the new firmware reports.
                _sensorConfigToBeWritten = result.SensorConfig;
                _sensorConfigToBeWritten.MeasurementInterval = _cachedSensorConfig.MeasurementInterval;
                _sensorConfigToBeWritten.TagUptimeCount = _cachedSensorConfig.TagUptimeCount;
                _sensorConfigToBeWritten.TagLifetimeCount = _cachedSensorConfig.TagLifetimeCount;
            }
            _firmwareUpdateFlow.Next();
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigFail(string message)
        {
            // No message is passed, so the popup shows the shared default description.
            ShowRetryPopup("Dialog_Title_Retry_Read_MeasurementInterval");
        }

        private void WriteFlashloaderFile()
        {
            // Set before the write starts, so the state callbacks pick the flashloader texts.
            _isFlashLoaderUpdating = true;
            ExecuteWriteFirmwareUseCase(true);
        }

        private bool IsWriteFlashloaderRequired()
        {
            // The flashloader pass and its reboot wait run only when the firmware file carries
            // flashloader content.
            return !string.IsNullOrEmpty(_firmwareFile.FlashloaderContent);
        }

        private void UpdateFlashloaderStateAndText(State state)
        {
            if (state == State.Connecting)
            {
                UpdateState = UpdateFirmwareState.Connecting;
                UpdateStatusText = Localization.GetString("FlashLoaderUpdate_Preparing");
            }
            else
            {
                UpdateState = UpdateFirmwareState.WritingFlashLoader;
                UpdateStatusText = Localization.GetString("FlashLoaderUpdate_Updating");
            }
        }

        private void WriteFirmwareFile()
        {
            // Cleared again after a flashloader pass, so the state callbacks switch to the
            // firmware texts.
            _isFlashLoaderUpdating = false;
            ExecuteWriteFirmwareUseCase(false);
        }

        private void UpdateFirmwareStateAndText(State state)
        {
            // Any state other than Connecting is shown as writing.
            if (state == State.Connecting)
            {
                UpdateState = UpdateFirmwareState.Connecting;
                UpdateStatusText = Localization.GetString("FirmwareUpdate_Preparing");
            }
            else
            {
                UpdateState = UpdateFirmwareState.WritingFirmware;
                var firmwareVersion = _parameters.Asset.FirmwareUpdate.UpdateFirmwareVersion;
                // The target version fills the format placeholder of the localized text.
                UpdateStatusText = string.Format(Localization.GetString("FirmwareUpdate_Updating"), firmwareVersion);
            }
        }

        private async void ExecuteWriteFirmwareUseCase(bool isFlashLoader)
        {
            // Reset so the progress bar starts at 0 again for the firmware pass after a
            // flashloader pass.
            UpdateProgressPercentage = 0;
            await _writeFirmwareUseCase.ExecuteAsync(new WriteFirmwareUseCase.Parameter
            {
                Asset = _parameters.Asset,
                IsFlashLoader = isFlashLoader,
                ShowErrorMessages = false,
            }, this);
        }

        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateProgress(int percentage)
        {
            UpdateProgressPercentage = percentage;
        }

        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateStateChanged(State state)
        {
            // The flag set by WriteFlashloaderFile or WriteFirmwareFile picks which set of texts
            // to show.
            if (_isFlashLoaderUpdating)
            {
                UpdateFlashloaderStateAndText(state);
            }
            else
            {
                UpdateFirmwareStateAndText(state);
            }
        }

        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateSuccess()
        {
            // The same success callback ends both passes, so Next moves on to whichever step
            // follows the current write.
            _firmwareUpdateFlow.Next();
        }

        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_Firmware");
        }

        private async void UploadNewFwVersionToBackend()
        {
            // Runs only after the firmware write has succeeded and records the target version for
            // the asset. The flow moves on once the post has completed.
            var firmwareVersion = _parameters.Asset.FirmwareUpdate.UpdateFirmwareVersion;
            await PostFirmwareVersionAsync(firmwareVersion);
            _firmwareUpdateFlow.Next();
        }

        private async void WaitForRebooting()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_Rebooting");
            UpdateState = UpdateFirmwareState.Rebooting;
            // Scans for the sensor and reconnects, allowing up to 60 seconds for it to come back
            // after the reboot.
            await _scanAndConnectSensorUseCase.ExecuteAsync(new ScanAndConnectSensorUseCase.Parameter
            {
                Asset = _parameters.Asset,
                ShowErrorMessages = false,
                AutoConnectionClose = false,
                Timeout = TimeSpan.FromSeconds(60)
            }, this);
        }

        void ScanAndConnectSensorUseCase.ICallback.OnConnectSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        void ScanAndConnectSensorUseCase.ICallback.OnConnectFail()
        {
            // A failed reconnect uses the same retry popup, so the user can keep waiting for the
            // sensor to reappear.
            ShowRetryPopup("Dialog_Title_NoSensor");
        }

        private async void RestoreNameplate()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_WritingNameplate");
            UpdateState = UpdateFirmwareState.WritingNameplate;
            // Writes back the nameplate read before the update, together with the FirmwareVersion
            // stored on the asset in the navigation parameters.
            await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
            {
                Asset = _parameters.Asset,
                Nameplate = _cachedMeasurementResult.Nameplate,
                FirmwareVersion = _parameters.Asset.FirmwareVersion,
                ShowErrorMessages = false,
                AutoConnectionClose = false
            }, this);
        }

        private bool IsRestoreNameplateRequired()
        {
            // Needs the NameplateData clear flag, a nameplate in the cached measurement and write
            // support for the sensor type. If no nameplate was read, this predicate is false.
            return _clearFlags.Contains(FirmwareUpdateClearFlag.NameplateData) &&
                   _cachedMeasurementResult?.Nameplate != null &&
                   _writeNameplateUseCase.IsSupported(_parameters.Asset.SensorTypeKey);
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_Nameplate");
        }

        public async void RestoreSensorConfig()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_WritingSensorConfig");
            UpdateState = UpdateFirmwareState.WritingSensorConfig;
            // Writes the merged config that the second read built in OnReadConfigSuccess.
            await _writeSensorConfigUseCase.ExecuteAsync(new WriteSensorConfigUseCase.Parameter
            {
                Asset = _parameters.Asset,
                SensorConfig = _sensorConfigToBeWritten,
                ShowErrorMessages = false
            }, this);
        }

        private bool IsRestoreConfigRequired()
        {
            // _sensorConfigToBeWritten is null unless the second read succeeded, so without that
            // read this predicate is false.
            return _sensorConfigToBeWritten != null &&
                   IsReadConfigRequired() &&
                   _writeSensorConfigUseCase.IsSupported(_parameters.Asset.SensorTypeKey);
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_MeasurementInterval");
        }

        private async void RestoreTime()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_WritingTime");
            UpdateState = UpdateFirmwareState.WritingTime;
            await _writeTimeUseCase.ExecuteAsync(new WriteTimeUseCase.Parameter
            {
                Asset = _parameters.Asset,
                ShowErrorMessages = false,
                AutoConnectionClose = false
            }, this);
        }

        private bool IsRestoreTimeRequired()
        {
            // Restores the clock only when the Time clear flag is set and the sensor type supports
            // writing time.
            return _clearFlags.Contains(FirmwareUpdateClearFlag.Time) &&
                   _writeTimeUseCase.IsSupported(_parameters.Asset.SensorTypeKey);
        }

        void WriteTimeUseCase.ICallback.OnWriteTimeSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        void WriteTimeUseCase.ICallback.OnWriteTimeFail()
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_Time");
        }

        private async void ResetTrendData()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_EraseTrendData");
            UpdateState = UpdateFirmwareState.EraseTrendData;
            // Unlike the other steps, this reset lets the use case close the connection. The flow
            // follows it with a WaitForRebooting step that reconnects.
            await _resetSensorUseCase.ExecuteAsync(new ResetSensorUseCase.Parameter
            {
                Asset = _parameters.Asset,
                ResetType = ResetType.TrendReset,
                ShowErrorMessages = false,
                AutoConnectionClose = true
            }, this);
        }

        private bool IsEraseTrendDataRequired()
        {
            // Needs both the FlashData clear flag and trend-reset support. The same predicate
            // decides the reboot waits around the reset.
            return _clearFlags.Contains(FirmwareUpdateClearFlag.FlashData) &&
                   _resetSensorUseCase.IsSupported(_parameters.Asset.SensorTypeKey, ResetType.TrendReset);
        }

        void ResetSensorUseCase.ICallback.OnResetSensorSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        void ResetSensorUseCase.ICallback.OnResetSensorFail()
        {
            ShowRetryPopup("Dialog_Title_Retry_Erase_TrendData");
        }

        private async void ShowRetryPopup(string titleLocalKey, string message = null)
        {
            // After a cancel, no popup opens, so neither Retry nor Fail is called from here.
            if (!_isCancelled)
            {
                // Retry is the dialog's OK button. Abort calls Fail without a reason, which leads
                // to the generic failure text. Without a message, a single shared localized
                // description is used for every step.
                await Popup.ShowMessageAsync(Localization.GetString(titleLocalKey), message ?? Localization.GetString("Dialog_Description_Retry_Write_Nameplate"), Localization.GetString("Button_Abort"), Localization.GetString("Button_Retry"), delegate(DialogResult dialogResult)
                {
                    if (dialogResult == DialogResult.Ok)
                    {
                        _firmwareUpdateFlow.Retry();
                    }
                    else
                    {
                        _firmwareUpdateFlow.Fail();
                    }
                });
            }
        }

        /// <summary>
        /// Sends an edit request built from the asset with only the firmware version replaced, and
        /// first switches the status to Uploading.
        /// </summary>
        private async Task PostFirmwareVersionAsync(string firmwareVersion)
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_Uploading");
            UpdateState = UpdateFirmwareState.Uploading;
            await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
            {
                Asset = _parameters.Asset,
                EditRequest = new EditAssetRequest(_parameters.Asset)
                {
                    FirmWareVersion = firmwareVersion
                }
            });
        }

        private async void FinishWithSuccess()
        {
            // Set on the Parameters object received in OnCreate, even after a cancel, so the
            // caller holding that object can read it.
            _parameters.ReloadDashboardResult = true;
            if (!_isCancelled)
            {
                await Popup.ShowMessageAsync(Localization.GetString("FirmwareUpdate_SuccessTitle"), Localization.GetString("FirmwareUpdate_Success"), null, Localization.GetString("Button_OK"), delegate
                {
                    Navigation.GoBackAsync();
                });
            }
        }

        private async void FinishWithFail(object failReason)
        {
            // A string reason, such as the version-mismatch text, is shown unchanged. A missing,
            // empty or non-string reason falls back to the generic failure text.
            var message = failReason as string;
            _parameters.ReloadDashboardResult = true;
            if (!_isCancelled)
            {
                if (string.IsNullOrEmpty(message))
                    message = Localization.GetString("FirmwareUpdate_Fail");

                await Popup.ShowMessageAsync(Localization.GetString("FirmwareUpdate_FailTitle"), message, null, Localization.GetString("Button_OK"), delegate
                {
                    Navigation.GoBackAsync();
                });
            }
        }

        private bool HasMeasurementData()
        {
            return _cachedMeasurementResult?.MeasurementData != null;
        }

        /// <summary>
        /// Cancelling is blocked only for pump assets whose sensor firmware is a version from 8.1
        /// to 8.5 inclusive. For example, 8.3 blocks cancel, while 8.0, 8.6 or 8.10 allows it. Every
        /// other asset type may always cancel.
        /// </summary>
        private bool IsCancelAllowed()
        {
            //special case for m4m-firmware 8.1-8.5
            if (_parameters?.Asset?.AssetType == AssetTypeId.Pump)
            {
                var fwVersion = _parameters?.Asset?.Sensor?.FirmwareVersion;
                // A null or unparsable version fails TryParse and allows cancel. Build numbers
                // count as well: 8.1.2 lies in the range and blocks cancel, while 8.5.1 compares
                // greater than 8.5 and allows it.
                return !(Version.TryParse(fwVersion, out var fw) && fw <= new Version(8, 5) && fw >= new Version(8, 1));
            }
            return true;
        }

        /// <summary>
        /// Navigation payload. Asset is read by the steps; ReloadDashboardResult is set to true on
        /// either outcome.
        /// </summary>
        public class Parameters
        {
            public AssetExtendedResponse Asset { get; set; }
            public bool ReloadDashboardResult { get; set; }
        }

    }
}
