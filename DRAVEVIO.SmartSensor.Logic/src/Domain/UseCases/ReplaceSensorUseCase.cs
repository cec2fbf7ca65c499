/*
 * Replaces the sensor on an existing asset with a new one and carries the old sensor's settings
 * over to it. The steps run as a chain: each step starts a sub use case and passes this object as
 * its callback, and the success callback starts the next step. The order is load measurements,
 * check the new sensor against the backend, check firmware, read the nameplate, read the config,
 * then write the nameplate, power saving, config and speed sync, then choose a subscription and
 * call the replace API. Each failure callback opens a retry dialog that either reruns that step or
 * ends with an error. Shared fields hold the parameters and the data read in earlier steps.
 * `_sensorFeatures` collects feature entries that DispatchResult saves before it reports the
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ReplaceSensorUseCase :
        IUseCase<ReplaceSensorUseCase.Parameters, ReplaceSensorUseCase.ICallback>,
        ReadSensorConfigUseCase.ICallback,
        WriteNameplateUseCase.ICallback,
        LoadMeasurementsUseCase.ICallback,
        WriteSensorConfigUseCase.ICallback,
        SetPowerSavingUseCase.ICallback,
        ReadFirmwareVersionUseCase.ICallback,
        SetSynchronizationUseCase.ICallback
    {
        public class Parameters
        {
            public AssetExtendedResponse OriginalAsset { get; set; }
            public SensorInformation NewSensor { get; set; }
        }

        public interface ICallback
        {
            void OnReplaceSensorSuccess();

            void OnReplaceSensorError(string error);
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
        private readonly ReadFirmwareVersionUseCase _readFirmwareVersionUseCase;
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly WriteNameplateUseCase _writeNameplateUseCase;
        private readonly SetPowerSavingUseCase _setPowerSavingUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;

        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly SetSynchronizationUseCase _setSynchronizationUseCase;
        private readonly AssetRepository _assetRepo;
        /// <summary>
        /// Feature entries gathered in AddPowerSavingFeatures, OnWriteConfigSuccess and
        /// OnSetSynchronizationSuccess. SaveSensorFeaturesAsync sends them in one request when
        /// DispatchResult runs, on success and on error alike.
        /// </summary>
        private readonly List<SensorFeatureValueRequest> _sensorFeatures = new List<SensorFeatureValueRequest>();

        private ICallback _callback;
        /// <summary>
        /// Built in GetNameplate from the old sensor's asset properties as the backend returns
        /// them, and written to the new sensor in WriteNameplateAsync.
        /// </summary>
        private NameplateData _nameplate;
        private Parameters _parameters;
        /// <summary>
        /// Stays null when reading the config is not supported, and WriteSensorConfigAsync then
        /// skips the write.
        /// </summary>
        private SensorConfigData _sensorConfig;

        /// <summary>
        /// Backend record of the new sensor, stored by VerifyReplacementAsync; ChooseSubscription
        /// reads its subscription.
        /// </summary>
        private SensorResponse _newSensorInfo;

        public ReplaceSensorUseCase(
            IApiInvoker apiInvoker,
            IPopupManager popup,
            ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
                
            // Each step uses its own sub use case, and all of them share the same api invoker.
            _readFirmwareVersionUseCase = new ReadFirmwareVersionUseCase(apiInvoker);
            _loadMeasurementsUseCase = new LoadMeasurementsUseCase(apiInvoker, localization, null);
            _writeNameplateUseCase = new WriteNameplateUseCase(apiInvoker);
            _setPowerSavingUseCase = new SetPowerSavingUseCase(apiInvoker, null, localization);
            _writeSensorConfigUseCase = new WriteSensorConfigUseCase(apiInvoker, popup, localization);
            _readSensorConfigUseCase = new ReadSensorConfigUseCase(apiInvoker);
            _addFeatureUseCase = new AddFeatureUseCase(apiInvoker);
            _setSynchronizationUseCase = new SetSynchronizationUseCase(apiInvoker, localization);
            _assetRepo = new AssetRepository();
        }

        /// <summary>
        /// The whole replacement reports its end only through the callback, which DispatchResult
        /// calls; the returned task says nothing about whether it succeeded. Parameters must not be
        /// null, because the first step reads OriginalAsset at once.
        /// </summary>
        public async Task ExecuteAsync(Parameters parameters = null, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            await TryToLoadMeasurements();
        }

        public void Stop()
        {
            _writeNameplateUseCase.Stop();
            _setPowerSavingUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
            _readSensorConfigUseCase.Stop();
            _loadMeasurementsUseCase.Stop();
        }

        private async Task TryToLoadMeasurements()
        {
            // The load runs inside the BLE helper with the old sensor's range. When it runs, the
            // load use case reports back through OnMeasurementsSuccess or OnMeasurementsFail. This
            // method decides the next step itself only when the helper returns false.
            var inRange = await BluetoothUtils.InvokeBleOperationAsync(async () =>
            {
                await _popup.ShowProgressAsync(_localization.GetString("Text_LoadingMeasurements"));

                await _loadMeasurementsUseCase.ExecuteAsync(new LoadMeasurementsUseCase.Parameter
                {
                    Asset = _parameters.OriginalAsset,
                    SelfTestRequest = false,
                    AutoConnectionClose = true,
                    MeasurementOnDemand = false,
                    NameplateToBeRestored = new NameplateData(_parameters.OriginalAsset.AssetProperties),
                    ApplyConnectionImprovmentConfig = false,
                    ShowErrorMessages = false
                }, this);
            }, _parameters.OriginalAsset.SensorRange, false);

            if (!inRange) // Check for last measurement
            {
                // If the old sensor cannot be reached, recent data is enough to go on. With a 60
                // minute interval and a last measurement 30 minutes ago, the chain continues
                // without the warning; at 90 minutes ago the warning popup is shown.
                var currentTime = DateTime.Now;
                var inteval = GetSensorMeasurementInterval();

                if (currentTime - _parameters.OriginalAsset.LastMeasurementTimeStamp > inteval)
                {
                    ShowNotInRangeWarningPopup();
                }
                else
                {
                    // A null result stands in for a successful load, so the chain goes on to
                    // verification.
                    OnMeasurementsSuccess(null);
                }

                return;
            }
        }

        /// <summary>
        /// If verification fails, DispatchResult has already reported the error, so the chain
        /// simply ends here.
        /// </summary>
        public async void OnMeasurementsSuccess(Result result)
        {
            var verified = await VerifyReplacementAsync(_parameters.OriginalAsset, _parameters.NewSensor);
            if (!verified)
            {
                return;
            }

            await ReadFirmwareVersionAsync();
        }

        public void OnMeasurementsFail(string message)
        {
            ShowRetryLoadMeasurementDialog(message);
        }

        /// <summary>
        /// Returns true only when the success handler gets past both checks. The value is read
        /// after InvokeAsync is awaited, so it reflects whichever handler ran. On success it also
        /// copies the backend's firmware version and authentication id onto the new sensor's
        /// parameters.
        /// </summary>
        private async Task<bool> VerifyReplacementAsync(AssetExtendedResponse sourceAsset,
            SensorInformation targetSensorInfo)
        {
            var isCompatible = false;
            await _popup.ShowProgressAsync(null);
            await _apiInvoker.InvokeAsync(SensorApi
                .GetSensor(targetSensorInfo.DeviceID, sourceAsset.SensorType)
                .OnSucces(sensor =>
                {
                    var sensorType = sensor.SensorType.SensorTypeId;
                    _newSensorInfo = sensor;

                    // A sensor that is already commissioned belongs to another asset and is
                    // refused.
                    if (sensor.IsCommissioned)
                    {
                        DispatchResult(false, _localization.GetString("Error_SensorAlreadyAssigned"));
                        return;
                    }

                    // The new sensor's revision must not be lower than the old hardware's
                    // revision. EcmDrive and Pump sensors are exempt from this check.
                    if (sensor.Revision.CompareTo(sourceAsset.Sensor.Hardware.HardwareRevisionName) < 0
                        && sensorType != SensorType.EcmDrive
                        && sensorType != SensorType.Pump)
                    {
                        DispatchResult(false, _localization.GetString("Error_OldHardware"));
                        return;
                    }

                    isCompatible = true;

                    _parameters.NewSensor.FirmwareVersion = sensor.FirmwareVersion;
                    _parameters.NewSensor.AuthenticationID =
                        SensorUtils.GetAuthenticationId(sensorType, sensor.Properties);
                })
                .OnFailure(apiError =>
                {
                    if (apiError.ErrorCode == ApiErrorCode.SensorNotFound)
                    {
                        DispatchResult(false, _localization.GetString("Error_SensorNotFound"));
                        return;
                    }

                    DispatchResult(false, apiError.Message);
                }));

            // The progress popup is hidden after either handler, before the result is returned.
            await _popup.HideProgressAsync();

            return isCompatible;
        }

        private async Task ReadFirmwareVersionAsync()
        {
            // When the old sensor type does not support the read, the step is skipped with null,
            // and the firmware version taken from the backend in VerifyReplacementAsync stays in
            // place.
            if (!_readFirmwareVersionUseCase.IsSupported(_parameters.OriginalAsset.SensorTypeKey))
            {
                OnFirmwareVersionReadSuccess(null);

                return;
            }

            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadFirmware"));

            await _readFirmwareVersionUseCase.ExecuteAsync(new ReadFirmwareVersionUseCase.Parameter
            {
                WithoutAsset = _parameters.NewSensor,
                AutoConnectionClose = false,
                ShowErrorMessages = false
            }, this);
        }

        public async void OnFirmwareVersionReadSuccess(string firmwareVersion)
        {
            // Null means the read was skipped, so the firmware version already on the new sensor
            // is kept.
            if (firmwareVersion != null)
            {
                _parameters.NewSensor.FirmwareVersion = firmwareVersion;
            }

            // The new sensor's firmware must not be older than the old sensor's, compared part by
            // part. A null firmware version here would throw.
            if (CompareVersions(_parameters.NewSensor.FirmwareVersion, _parameters.OriginalAsset.FirmwareVersion) < 0)
            {
                DispatchResult(false, _localization.GetString("Error_OldFirmware"));
                return;
            }

            await GetNameplate();
        }

        public void OnFirmwareVersionReadFail(string message)
        {
            ShowRetryReadFirmwareDialog(message);
        }

        /// <summary>
        /// Compares dot-separated versions part by part, numerically where both parts parse as
        /// integers and as strings otherwise; missing parts count as "0". For example, "1.10"
        /// against "1.9" compares 1 with 1 and then 10 with 9, giving a positive result. "2.0"
        /// against "2" pads the right side to "0" and gives 0. A null second version is treated as
        /// having no parts, so every left part is compared with "0".
        /// </summary>
        private static int CompareVersions(string first, string second)
        {
            var left = first.Split('.');
            var right = second?.Split('.') ?? new string[0];
            for (var i = 0; i < Math.Max(left.Length, right.Length); i++)
            {
                var l = i < left.Length ? left[i] : "0";
                var r = i < right.Length ? right[i] : "0";
                var result = int.TryParse(l, out var ln) && int.TryParse(r, out var rn)
                    ? ln.CompareTo(rn)
                    : string.Compare(l, r);
                if (result != 0)
                {
                    return result;
                }
            }

            return 0;
        }

        private async Task GetNameplate()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadNameplate"));

            // The nameplate comes from the old sensor's backend record (original device id), not
            // from the new sensor. A failure passes no message, so aborting the retry dialog
            // reports the dialog title.
            await _apiInvoker.InvokeAsync(SensorApi
                .GetSensor(_parameters.OriginalAsset.DeviceID, _parameters.OriginalAsset.SensorType)
                .OnSucces(async result =>
                {
                    _nameplate = new NameplateData(result?.AssetProperties);

                    await ReadSensorConfigAsync();
                })
                .OnFailure(apiError => { ShowRetryReadNameplateDialog(null); }));
        }

        private async Task ReadSensorConfigAsync()
        {
            // Support is checked against the new sensor's type and its firmware, which was settled
            // in the firmware step.
            if (!await _readSensorConfigUseCase.IsSupportedAsync(_parameters.NewSensor.SensorTypeKey,
                _parameters.NewSensor.FirmwareVersion))
            {
                OnReadConfigSuccess(null);

                return;
            }

            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadConfig"));

            await _readSensorConfigUseCase.ExecuteAsync(
                new ReadSensorConfigUseCase.Parameter
                {
                    WithoutAsset = _parameters.NewSensor,
                    ShowErrorMessages = false
                }, this);
        }

        /// <summary>
        /// The config read from the new sensor gets the old sensor's measurement interval, so the
        /// interval carries over when the config is written later.
        /// </summary>
        public async void OnReadConfigSuccess(Sensors.Contracts.Jobs.ReadConfig.Result result)
        {
            if (result != null)
            {
                _sensorConfig = result.SensorConfig;
                _sensorConfig.MeasurementInterval = GetSensorMeasurementInterval();
            }

            await WriteNameplateAsync();
        }

        public void OnReadConfigFail(string message)
        {
            ShowRetryReadConfigDialog(message);
        }

        /// <summary>
        /// Progress status from the sub use cases is ignored.
        /// </summary>
        public void OnCommandProgress(string status)
        {
        }

        private async Task WriteNameplateAsync()
        {
            // Skipped when there is no nameplate or the old sensor type does not support writing
            // one; the chain then continues as if the write had succeeded.
            if (_nameplate == null
                || !_writeNameplateUseCase.IsSupported(_parameters.OriginalAsset.SensorTypeKey))
            {
                OnWriteNameplateSuccess();

                return;
            }

            await _popup.ShowProgressAsync(_localization.GetString("Text_WriteNameplate"));

            await _writeNameplateUseCase.ExecuteAsync(
                new WriteNameplateUseCase.Parameter
                {
                    WithoutAsset = _parameters.NewSensor,
                    Nameplate = _nameplate,
                    ShowErrorMessages = false,
                    AutoConnectionClose = false
                }, this);
        }

        public async void OnWriteNameplateSuccess()
        {
            await SetPowerSavingAsync();
        }

        public void OnWriteNameplateFail(string errorMessage)
        {
            ShowRetryWriteNameplateDialog(errorMessage);
        }

        private async Task SetPowerSavingAsync()
        {
            // Both checks must pass: the use case must support the old sensor type, and the old
            // asset's type and firmware must have the PowerSavingMode feature.
            var hasFeature = _setPowerSavingUseCase.IsSupported(_parameters.OriginalAsset.SensorTypeKey);
            if (hasFeature)
            {
                hasFeature = await HasSensorFeatureAsync("PowerSavingMode");
            }

            if (!hasFeature)
            {
                OnPowerSavingSuccess();

                return;
            }

            await _popup.ShowProgressAsync(_localization.GetString("Text_SetPowerSaving"));

            // The power saving settings are taken from the old asset, so the new sensor repeats
            // them without asking the user.
            var config = SensorFeatureUtils.GetPowerSavingConfiguration(_parameters.OriginalAsset);

            await _setPowerSavingUseCase.ExecuteAsync(
                new SetPowerSavingUseCase.Parameter
                {
                    RequestValuesFromUser = false,
                    WithoutAsset = _parameters.NewSensor,
                    UtcOffset = (int) TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds,
                    PowerSavingConfig = config,
                    ShowErrorMessages = false,
                    AutoConnectionClose = false
                }, this);
        }

        public async void OnPowerSavingSuccess()
        {
            // The old power saving features are collected even when the write step was skipped.
            AddPowerSavingFeatures();
            await WriteSensorConfigAsync();
        }

        public void OnPowerSavingFail()
        {
            ShowRetrySetPowerSavingDialog(null);
        }

        /// <summary>
        /// Copies the five power saving entries from the old sensor's features, but only when
        /// PowerSavingMode is among them. Keys that are absent add null, and
        /// SaveSensorFeaturesAsync removes those nulls before saving.
        /// </summary>
        public void AddPowerSavingFeatures()
        {
            var _features = _parameters.OriginalAsset.Sensor.Features;

            if (_features.Any(p => p.FeatureKey.Equals("PowerSavingMode")))
            {
                _sensorFeatures.Add(_features.FirstOrDefault(p => p.FeatureKey.Equals("PowerSavingMode")));

                _sensorFeatures.Add(_features
                    .FirstOrDefault(p => p.FeatureKey.Equals("PowerSavingTimeZone")));

                _sensorFeatures.Add(_features
                    .FirstOrDefault(p => p.FeatureKey.Equals("DisablePowerSavingMode")));

                _sensorFeatures.Add(_features
                    .FirstOrDefault(p => p.FeatureKey.Equals("PowerSavingStartTime")));

                _sensorFeatures.Add(_features
                    .FirstOrDefault(p => p.FeatureKey.Equals("PowerSavingDuration")));
            }
        }

        private async Task WriteSensorConfigAsync()
        {
            // The config is written only when there is a config read from the new sensor, the old
            // asset has the SensorMeasurementInterval feature, and the use case supports the old
            // sensor type with the new firmware. A false result from any check skips the rest.
            var hasSetConfigFeature = _sensorConfig != null;
            if (hasSetConfigFeature)
            {
                hasSetConfigFeature = await HasSensorFeatureAsync("SensorMeasurementInterval");
            }

            if (hasSetConfigFeature)
            {
                hasSetConfigFeature = await _writeSensorConfigUseCase.IsSupportedAsync(
                    _parameters.OriginalAsset.SensorTypeKey,
                    _parameters.NewSensor.FirmwareVersion);
            }

            if (!hasSetConfigFeature)
            {
                // These three use cases were started with AutoConnectionClose = false; they are
                // stopped here before the write step is skipped.
                _writeNameplateUseCase.Stop();
                _setPowerSavingUseCase.Stop();
                _readFirmwareVersionUseCase.Stop();

                OnWriteConfigSuccess();

                return;
            }

            await _popup.ShowProgressAsync(_localization.GetString("Text_WriteConfig"));

            await _writeSensorConfigUseCase.ExecuteAsync(
                new WriteSensorConfigUseCase.Parameter
                {
                    WithoutAsset = _parameters.NewSensor,
                    SensorConfig = _sensorConfig,
                    ShowErrorMessages = false,
                    AutoConnectionClose = false
                }, this);
        }

        public async void OnWriteConfigSuccess()
        {
            // The old measurement interval feature is recorded for the new sensor whether or not
            // the config was written.
            var _features = _parameters.OriginalAsset.Sensor.Features;

            if (_features.Any(p => p.FeatureKey.Equals("SensorMeasurementInterval")))
            {
                _sensorFeatures.Add(
                    _features.FirstOrDefault(p => p.FeatureKey.Equals("SensorMeasurementInterval")));
            }

            await _popup.HideProgressAsync();
            await SetSynchronizationAsync();
        }

        public void OnWriteConfigFail(string message)
        {
            ShowRetryWriteSensorConfigDialog(message);
        }

        private async Task SetSynchronizationAsync()
        {
            // Support is checked against the new sensor's type and firmware; if it is not
            // supported, the step is skipped with no features to add.
            if (!await _setSynchronizationUseCase.IsSupportedAsync(_parameters.NewSensor.SensorTypeKey,
                _parameters.NewSensor.FirmwareVersion))
            {
                OnSetSynchronizationSuccess(null);

                return;
            }

            await _popup.ShowProgressAsync(_localization.GetString("Text_EnableSpeedSync"));

            await _setSynchronizationUseCase.ExecuteAsync(new SetSynchronizationUseCase.Parameter
            {
                WithoutAsset = _parameters.NewSensor,
                ShowErrorMessages = false,
                Enable = IsSpeedSyncEnabled(_parameters.OriginalAsset),
                MasterSensorIdentifier = SensorFeatureUtils.GetFeature(_parameters.OriginalAsset, "MasterMotorSensorIdentifier")?.FeatureValue?.ToString(),
                MasterSensorMAC = SensorFeatureUtils.GetFeature( _parameters.OriginalAsset, "MasterMotorMAC")?.FeatureValue?.ToString()
            }, this);
        }

        public void OnSetSynchronizationSuccess(SensorFeatureRequest synchronizationFeature)
        {
            // Features returned by the sync step are added to those saved in DispatchResult.
            if(synchronizationFeature != null)
                _sensorFeatures.AddAll(synchronizationFeature.Features);

            ChooseSubscription();
        }

        public void OnSetSynchronizationFail(string message)
        {
            ShowRetryEnableSpeedSyncDialog(message);
        }

        /// <summary>
        /// A master motor MAC means speed sync is on. Without one, the EnableSpeedSync feature
        /// decides, parsed as a boolean.
        /// </summary>
        private bool IsSpeedSyncEnabled(AssetExtendedResponse asset)
        {
            var masterMotorMAC = SensorFeatureUtils.GetFeature(asset, "MasterMotorMAC");

            if (masterMotorMAC?.FeatureValue == null)
            {
                var enableSpeedSync = SensorFeatureUtils.GetFeature(asset, "EnableSpeedSync");

                return ParseUtils.ParseBoolean(enableSpeedSync?.FeatureValue?.ToString());
            }

            return true;
        }

        /// <summary>
        /// The subscription is chosen without asking when either side is basic. An old basic
        /// subscription gives false, a new basic one gives true, and only when both are non-basic
        /// does the user pick one in a popup.
        /// </summary>
        private async void ChooseSubscription()
        {
            if (_parameters.OriginalAsset.Sensor.Subscription.IsBasicSubscription)
            {
                ReplaceSensor(false);
            }
            else if (_newSensorInfo.Subscription.IsBasicSubscription)
            {
                ReplaceSensor(true);
            }
            else
            {
                await _popup.ShowChooseSubscriptionAsync(_parameters.OriginalAsset.Sensor.Subscription,
                    _newSensorInfo.Subscription,
                    (result, useOldSubscription) =>
                    {
                        ReplaceSensor(useOldSubscription);
                    });
            }
        }

        /// <summary>
        /// The chosen flag goes into the request as UpdateSubscription. On success the local asset
        /// is updated before success is dispatched; on failure the API message is reported.
        /// </summary>
        private async void ReplaceSensor(bool useOldSubscription)
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_Uploading"));

            var request = new SensorReplaceRequest
            {
                SensorIdentifier = _parameters.NewSensor.DeviceID,
                SensorTypeId = (int) _parameters.OriginalAsset.SensorType,
                UpdateSubscription = useOldSubscription,
                FirmwareVersion = _parameters.NewSensor.FirmwareVersion
            };

            await _apiInvoker.InvokeAsync(AssetApi
                .ReplaceSensor(_parameters.OriginalAsset.AssetID, request)
                .OnSuccesAsync(async updatedAsset =>
                {
                    await SaveUpdatedSensorValuesAsync(updatedAsset);
                    DispatchResult(true);
                }).OnFailure(apiError => { DispatchResult(false, apiError.Message); }));
        }

        /// <summary>
        /// Updates the caller's OriginalAsset object in place: the new device id and credentials
        /// come from the parameters, and the firmware and sensor data come from the backend
        /// response. The asset is then stored in the local repository.
        /// </summary>
        private async Task SaveUpdatedSensorValuesAsync(AssetExtendedResponse updatedAsset)
        {
            var asset = _parameters.OriginalAsset;

            asset.DeviceID = _parameters.NewSensor.DeviceID;
            asset.AuthenticationID = _parameters.NewSensor.AuthenticationID;
            asset.AuthenticationPassKey = _parameters.NewSensor.AuthenticationPassKey;
            asset.FirmwareUpdate = updatedAsset.FirmwareUpdate;
            asset.FirmwareVersion = updatedAsset.FirmwareVersion;
            asset.Sensor = updatedAsset.Sensor;

            await _assetRepo.PutAsync(asset);
        }

        /// <summary>
        /// The feature value is read as minutes and parsed as a double, so "15" gives 15 minutes.
        /// Without the feature it defaults to 60 minutes.
        /// </summary>
        private TimeSpan GetSensorMeasurementInterval()
        {
            var measurementIntervalFeature = _parameters.OriginalAsset.Sensor
                ?.Features
                ?.FirstOrDefault(p => p.FeatureKey == "SensorMeasurementInterval");

            if (measurementIntervalFeature != null)
            {
                return TimeSpan.FromMinutes(ParseUtils.ParseDouble(measurementIntervalFeature.FeatureValue.ToString()));
            }

            return TimeSpan.FromMinutes(60);
        }

        /// <summary>
        /// Sensor features are always saved before the callback is notified. A null callback means
        /// nothing is reported.
        /// </summary>
        private async void DispatchResult(bool isSuccess, string message = null)
        {
            await SaveSensorFeaturesAsync();

            if (isSuccess)
            {
                _callback?.OnReplaceSensorSuccess();
            }
            else
            {
                _callback?.OnReplaceSensorError(message);
            }
        }

        /// <summary>
        /// Null entries are removed, and every remaining entry gets the current UTC timestamp. They
        /// are sent under the old asset's unique id and the new sensor's device id, with no
        /// callback, so the outcome of the save is not reported.
        /// </summary>
        private async Task SaveSensorFeaturesAsync()
        {
            _sensorFeatures.RemoveAll(p => p == null);

            if (_sensorFeatures.Any())
            {
                _sensorFeatures.Foreach(p => { p.TimeStamp = DateTime.UtcNow; });
                var request = new SensorFeatureRequest()
                {
                    UniqueId = _parameters.OriginalAsset.UniqueID,
                    SensorIdentifier = _parameters.NewSensor.DeviceID,
                    Features = _sensorFeatures.Where(p => p != null).ToList()
                };

                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = _parameters.OriginalAsset,
                    Feature = request
                }, null);
            }
        }

        /// <summary>
        /// Feature support is checked against the old asset's sensor type and firmware, not the new
        /// sensor's.
        /// </summary>
        private async Task<bool> HasSensorFeatureAsync(string sensorFeatureKey)
        {
            return await SensorFeatureUtils.HasFeatureAsync(_parameters.OriginalAsset.SensorType,
                _parameters.OriginalAsset.FirmwareVersion,
                sensorFeatureKey);
        }

        #region Dialogs

        private void ShowRetryReadNameplateDialog(string errorMessage)
        {
            ShowRetryDialog(_localization.GetString("Dialog_Title_Retry_Read_Nameplate"),
                _localization.GetString("Dialog_Description_Retry_Read_Nameplate"),
                async () => await GetNameplate(), errorMessage);
        }

        private void ShowRetryReadConfigDialog(string errorMessage)
        {
            ShowRetryDialog(_localization.GetString("Dialog_Title_Retry_Read_Config"),
                _localization.GetString("Dialog_Description_Retry_Read_Config"),
                async () => await ReadSensorConfigAsync(), errorMessage);
        }

        private void ShowRetryWriteNameplateDialog(string errorMessage)
        {
            ShowRetryDialog(_localization.GetString("Dialog_Title_Retry_Write_Nameplate"),
                _localization.GetString("Dialog_Description_Retry_Write_Nameplate"),
                async () => await WriteNameplateAsync(), errorMessage);
        }

        private void ShowRetrySetPowerSavingDialog(string errorMessage)
        {
            ShowRetryDialog(_localization.GetString("Dialog_Title_Retry_Set_PowerSaving"),
                _localization.GetString("Dialog_Description_Retry_Set_PowerSaving"),
                async () => await SetPowerSavingAsync(), errorMessage);
        }

        private void ShowRetryWriteSensorConfigDialog(string errorMessage)
        {
            ShowRetryDialog(_localization.GetString("Dialog_Title_Retry_Write_SensorConfig"),
                _localization.GetString("Dialog_Description_Retry_Write_SensorConfig"),
                async () => await WriteSensorConfigAsync(), errorMessage);
        }

        private void ShowRetryReadFirmwareDialog(string errorMessage)
        {
            ShowRetryDialog(_localization.GetString("Dialog_Title_Retry_Read_Firmware"),
                _localization.GetString("Dialog_Description_Retry_Read_Firmware"),
                async () => await ReadFirmwareVersionAsync(), errorMessage);
        }

        private void ShowRetryLoadMeasurementDialog(string errorMessage)
        {
            ShowRetryDialog(_localization.GetString("Dialog_Title_Load_Measurements"),
                _localization.GetString("Dialog_Description_Retry_Load_Measurements"),
                async () => await TryToLoadMeasurements(), errorMessage);
        }

        private void ShowRetryEnableSpeedSyncDialog(string errorMessage)
        {
            ShowRetryDialog(_localization.GetString("Dialog_Title_Retry_Enable_SpeedSync"),
                _localization.GetString("Dialog_Description_Retry_Enable_SpeedSync"),
                async () => await SetSynchronizationAsync(), errorMessage);
        }

        /// <summary>
        /// Continue (an Ok result) goes on to verification as if the measurements had loaded.
        /// Cancel ends the replacement with the popup title as the error.
        /// </summary>
        private async void ShowNotInRangeWarningPopup()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Title_OldSensorNotInRange"),
                _localization.GetString("Text_ReplaceSensorNotInRange"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Button_Continue"),
                dialogResult =>
                {
                    if (dialogResult == DialogResult.Ok)
                    {
                        OnMeasurementsSuccess(null);
                    }
                    else
                    {
                        DispatchResult(false, _localization.GetString("Title_OldSensorNotInRange"));
                    }
                }, false);
        }

        /// <summary>
        /// Retry (an Ok result) reruns the step given by the caller. Abort ends the replacement
        /// with the step's error message, or with the dialog title when there is none.
        /// </summary>
        private async void ShowRetryDialog(string title, string message, Action retryAction,
            string errorMessage = null)
        {
            await _popup.ShowMessageAsync(
                title,
                message,
                _localization.GetString("Button_Abort"),
                _localization.GetString("Button_Retry"),
                dialogResult =>
                {
                    if (dialogResult == DialogResult.Ok)
                    {
                        retryAction();
                    }
                    else
                    {
                        DispatchResult(false, errorMessage ?? title);
                    }
                }, false);
        }

        #endregion
    }
}
