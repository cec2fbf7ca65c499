/*
 * Reads a sensor's configuration through the SDK job registered for its sensor type and passes
 * progress and the outcome to the caller's callback. While the job runs, the asset is flagged as
 * communicating. The job reports back through the explicit ReadConfig.ICallback methods: each
 * status update refreshes the asset's measurement status text. The end callback clears the flag
 * and, on success, stores the configuration as a feature on the asset before reporting success.
 * IsSupportedAsync lets other use cases check a sensor type and firmware before running this one.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;
using ReadConfig = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ReadSensorConfigUseCase : SdkBaseUseCase<ReadConfig.ISdkJob, ReadSensorConfigUseCase.Parameter, ReadSensorConfigUseCase.ICallback>, ReadConfig.ICallback
    {
        public ReadSensorConfigUseCase(IApiInvoker apiInvoker) : base(apiInvoker)
        {
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // Asset is optional; every asset update in this class is skipped when it is null.
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = true;
            }
            await ExecuteSdkJobAsync();
        }

        protected override void OnNotSupportedForAssetType()
        {
            // Failure is reported with an empty message rather than null.
            Callback?.OnReadConfigFail(string.Empty);
        }

        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            var job = DependencyManager.ResolveKeyed<ReadConfig.ISdkJob>(sensorTypeKey);
            // Support is checked in two steps: the base check for the sensor type, then, only if
            // that passes, the job's own check against the firmware version.
            var isSupported = IsSupported(sensorTypeKey);
            if (isSupported)
            {
                isSupported = await job.IsSupportedAsync(sensorTypeKey, firmwareVersion);
            }
            return isSupported;
        }

        void ReadConfig.ICallback.OnStatusChanged(string status)
        {
            if (Parameters.Asset != null)
            {
                // The status text is folded into the asset's last-sync text, so the asset shows
                // live progress.
                Parameters.Asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(Parameters.Asset, status);
            }
            Callback?.OnCommandProgress(status);
        }

        /// <summary>
        /// Async void because the job interface returns void; the job does not wait for the save,
        /// and an exception from the save cannot reach the job.
        /// </summary>
        async void ReadConfig.ICallback.OnEnd(bool isSuccessful, string message, ReadConfig.Result result)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = false;
                Parameters.Asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(Parameters.Asset);
            }

            if (isSuccessful)
            {
                // The save is awaited before the success callback, so callers see success only
                // after the feature request has finished; if the save throws, no success callback
                // is sent.
                await SaveSensorConfigAsync(result.SensorConfig);
                Callback?.OnReadConfigSuccess(result);
            }
            else
            {
                Callback?.OnReadConfigFail(message);
            }
        }

        private async Task SaveSensorConfigAsync(SensorConfigData sensorConfig)
        {
            if (Parameters.Asset != null)
            {
                var sensorConfigFeatureRequest = FeatureFactorySmartSensor.BuildSensorConfig(Parameters.Asset, sensorConfig);
                await new AddFeatureUseCase(ApiInvoker).ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    Feature = sensorConfigFeatureRequest
                });
            }
        }

        /// <summary>
        /// Hides the base parameter type; it adds nothing to ReadConfig.Parameter.
        /// </summary>
        public new class Parameter : ReadConfig.Parameter
        {
        }

        /// <summary>
        /// Also implemented by WriteSensorConfigUseCase, which runs this use case as its read step.
        /// </summary>
        public new interface ICallback
        {
            void OnReadConfigSuccess(ReadConfig.Result result);
            void OnReadConfigFail(string message);
            void OnCommandProgress(string status);
        }
    }
}
