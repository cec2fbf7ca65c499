/*
 * Runs one measurement download from an Edwin sensor for an asset and reports the outcome through
 * the job callback. ExecuteJobAsync first builds an optional bearing fault-detection config from a
 * backend API call. It then opens the device session, authenticates, and sends a request with the
 * last known measurement index, the previous measurement timestamp, a self-test flag and that
 * config. The sensor's answers arrive through the overridden handlers: OnResult maps trends into
 * measurement data, OnSelfTestComplete and OnFaultDetectionConfigured turn events into features,
 * and OnEnd and OnStatusChanged forward session state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.Parameter;
using ICallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ICallback;
using ISdkJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob;


namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class LoadMeasurementsEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Recreated at the start of every ExecuteJobAsync and filled in OnResult, so each run
        /// reports its own firmware version and measurement data.
        /// </summary>
        private Result _result;
        private readonly MeasurementDataRepository _measurementDataRepository;
        private readonly IDeviceParameters _deviceParameters;
        private readonly IApiInvoker _apiInvoker;

        public LoadMeasurementsEdwinJob(
            ILocalization localization,
            IPopupManager popup,
            IDeviceParameters deviceParameters,
            IApiInvoker apiInvoker
        ) : base(localization, popup)
        {
            // Created here rather than injected; it supplies the locally stored last measurement
            // that GetLastMeasurementIndexAsync reads first.
            _measurementDataRepository = new MeasurementDataRepository();
            _deviceParameters = deviceParameters;
            _apiInvoker = apiInvoker;
        }


        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback)
        {
            _result = new Result();

            // Fetched before BeginAsync, so the bearing-data API call finishes before the sensor
            // session is opened; a null config is passed through unchanged in the request.
            var faultDetectionConfig = await GetFaultDetectionConfigAsync();

            if (await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    bool selfTestRequired = await SensorFeatureUtils.IsSelfTestRequiredAsync(
                        parameter.Asset, "SensorSelfTest"
                    );

                    // LastMeasurementId comes from local storage or the asset record and is 0 when
                    // no usable index exists, while the timestamp comes from the job parameter.
                    var measurementRequest = new EdwinMeasurementRequest
                    {
                        CurrentTimestamp = DateUtils.GetUtcEpochSecondsNow(),
                        LastMeasurementId = await GetLastMeasurementIndexAsync(parameter.Asset),
                        LastMeasurementTimestamp = Parameter.LastMeasurementTimestamp,
                        IsSelfTestRequired = selfTestRequired,
                        FaultDetectionConfig = faultDetectionConfig
                    };

                    // EndAsync(true) is called only when a response comes back; for a null
                    // response this method does not end the session itself.
                    EdwinMeasurementResponse results = await ReadMeasurementsAsync(measurementRequest);
                    if (results != null)
                        await EndAsync(true);
                }
            }
        }

        public override void OnSelfTestComplete(EdwinSelfTestData selfTestData)
        {
            var selfTestFeature = FeatureFactoryEdwin.BuildSelfTestFeature(Parameter.Asset, selfTestData);
            Callback.OnSelfTestComplete(selfTestFeature);
        }

        public override void OnFaultDetectionConfigured()
        {
            var faultDetectionConfiguredFeature = FeatureFactoryEdwin.BuildFaultDetectionConfigFeature(Parameter.Asset, true);
            Callback.OnFaultDetectionConfigured(faultDetectionConfiguredFeature);
        }

        /// <summary>
        /// Stores the firmware version on every response. A non-empty trend list is mapped into
        /// measurement data and reported as a new result, and an empty list is reported as up to
        /// date without mapping.
        /// </summary>
        public override void OnResult(EdwinMeasurementResponse result)
        {
            _result.FirmwareVersion = result.FirmwareVersion;
            if (result.TrendList.Any())
            {
                var mapper = new MeasurementMapperEdwin(_deviceParameters);
                _result.MeasurementData = mapper.Map(Parameter.Asset, result);
                Callback?.OnJobResult(_result);
            }
            else
            {
                Callback?.OnJobResultUpToDate(_result);
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnJobStatusChanged(status);
        }

        #region Private methods



        /// <summary>
        /// Returns null unless the asset needs a fault-detection config and has a
        /// Bearing_PartNumber property. The config is only built inside the API success callback,
        /// so if that callback does not run, null is returned.
        /// </summary>
        private async Task<EdwinFaultDetectionConfig> GetFaultDetectionConfigAsync()
        {
            EdwinFaultDetectionConfig faultDetectionConfig = null;
            if (await SensorFeatureUtils.IsFaultDetectionConfigRequiredAsync(Parameter.Asset))
            {
                string bearingSerialNumber = GetAssetPropertyValue("Bearing_PartNumber");
                if (bearingSerialNumber != null)
                {
                    await _apiInvoker.InvokeAsync(
                        AssetApi.GetBearingData(bearingSerialNumber).OnSucces(
                            (BearingDataResponse response) =>
                            {
                                faultDetectionConfig = new EdwinFaultDetectionConfig
                                {
                                    ContactAngle = (uint) response.ContactAngle,
                                    NoOfRollers = (uint) response.NumberOfRollers,
                                    PitchDiameter = (uint) response.PitchDiameter,
                                    RollerDiameter = (uint) response.MeanRollerDiameter
                                };

                                // Speed is set only when Bearing_NominalSpeed parses as a number,
                                // and the cast truncates: 1499.7 becomes 1499. A missing or
                                // unparsable value leaves Speed at its default.
                                if (ParseUtils.TryParseDouble(GetAssetPropertyValue("Bearing_NominalSpeed"), out double speed))
                                {
                                    faultDetectionConfig.Speed = (uint) speed;
                                }

                            }
                        )
                    );
                }
            }

            return faultDetectionConfig;
        }

        /// <summary>
        /// Returns the value of the first property whose type matches exactly, or null when the
        /// asset has no property list or no match.
        /// </summary>
        private string GetAssetPropertyValue(string assetPropertyType)
        {
            List<AssetPropertyResponse> assetProperties = Parameter.Asset.AssetProperties;
            if (assetProperties == null)
            {
                return null;
            }

            var property = assetProperties.FirstOrDefault(
                p => p.AssetPropertyType == assetPropertyType
            );

            return property?.AssetPropertyValue;
        }

        /// <summary>
        /// Prefers the Index trend value of the newest locally stored measurement, with its
        /// creation date. If that value is missing or empty, it falls back to the asset's own Index
        /// measurement and its LastMeasurementTimeStamp.
        /// </summary>
        private async Task<uint> GetLastMeasurementIndexAsync(AssetExtendedResponse asset)
        {
            const string indexType = "Index";
            var lastIndexMeasurement = await _measurementDataRepository.GetLastMeasurementDataAsync(asset.UniqueID);
            string lastIndex = lastIndexMeasurement?.TrendValues?.FirstOrDefault(t => t.MeasurementTypeCode.Equals(indexType))?.Value;
            var date = lastIndexMeasurement?.MeasurementCreatedOn;

            if (string.IsNullOrEmpty(lastIndex))
            {
                lastIndex = asset.Measurements
                    ?.FirstOrDefault(m => m.MeasurementTypeCode.Equals(indexType))
                    ?.MeasurementValue;

                date = asset.LastMeasurementTimeStamp;
            }

            // Gives 0 when no index was found or the date is before the sensor's commissioning
            // date. A null date also gives 0, because the lifted comparison is false rather than
            // true.
            if (string.IsNullOrEmpty(lastIndex) || !(date >= asset.Sensor.CommissioningDate))
                return 0;

            // Parsed as a double and cast, so "12.0" yields 12.
            return (uint) ParseUtils.ParseDouble(lastIndex);
        }

        #endregion
    }
}
