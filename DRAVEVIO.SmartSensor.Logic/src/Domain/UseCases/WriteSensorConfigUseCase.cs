/*
 * Writes a sensor's configuration through the SDK job for its sensor type. A configuration
 * supplied in the parameters is written directly. Without one, the configuration is first read
 * with ReadSensorConfigUseCase, with this class as its callback, and shown in an editing popup.
 * Confirming changes writes them, confirming without changes reports success without a write, and
 * cancelling stops the round. When the write ends, DispatchResult clears the asset's communicating
 * flag and, on success, saves the configuration as an asset feature and optionally shows a message
 * before the callback. On the read path the inner use case has already saved the read
 * configuration before its success callback arrives.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;
using ReadConfig = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using WriteConfig = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteSensorConfigUseCase : SdkBaseUseCase<WriteConfig.ISdkJob, WriteSensorConfigUseCase.Parameter, WriteSensorConfigUseCase.ICallback>, ReadSensorConfigUseCase.ICallback, WriteConfig.ICallback
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;

        public WriteSensorConfigUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization) : base(apiInvoker)
        {
            _popup = popup;
            _localization = localization;
            _readSensorConfigUseCase = new ReadSensorConfigUseCase(apiInvoker);
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // A null configuration selects the read, edit and write path; a supplied one skips the
            // read and the popup.
            if (Parameters.SensorConfig == null)
            {
                await ReadConfigFromSensorAsync();
            }
            else
            {
                await WriteConfigToSensorAsync(Parameters.SensorConfig);
            }
        }

        protected override void StopUseCase()
        {
            _readSensorConfigUseCase.Stop();
        }

        protected override void OnNotSupportedForAssetType()
        {
            Callback?.OnWriteConfigFail(string.Empty);
        }

        /// <summary>
        /// Follows the same two-step check as ReadSensorConfigUseCase, but against the write job.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            var job = DependencyManager.ResolveKeyed<WriteConfig.ISdkJob>(sensorTypeKey);
            var isSupported = IsSupported(sensorTypeKey);

            if (isSupported)
            {
                isSupported = await job.IsSupportedAsync(sensorTypeKey, firmwareVersion);
            }
            return isSupported;
        }

        private async Task ReadConfigFromSensorAsync()
        {
            // Only read support is checked here; write support is left to the base job execution.
            var isSupported = await _readSensorConfigUseCase.IsSupportedAsync(Parameters.SensorInfo.SensorTypeKey,
                                                                              Parameters.SensorInfo.FirmwareVersion);
            if (isSupported)
            {
                // Connection auto-close is off, since a write may follow; ShowErrorMessages is
                // passed through to the read.
                await _readSensorConfigUseCase.ExecuteAsync(new ReadSensorConfigUseCase.Parameter
                {
                    Asset = Parameters.Asset,
                    AutoConnectionClose = false,
                    ShowErrorMessages = Parameters.ShowErrorMessages
                }, this);
            }
            else
            {
                OnNotSupportedForAssetType();
            }
        }

        async void ReadSensorConfigUseCase.ICallback.OnReadConfigSuccess(ReadConfig.Result result)
        {
            // Kept in the parameters, so a later write in this round works on the configuration
            // just read.
            Parameters.SensorConfig = result.SensorConfig;
            await ShowConfigPopupAsync(result.SensorConfig);
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigFail(string message)
        {
            DispatchResult(false, message);
        }

        void ReadSensorConfigUseCase.ICallback.OnCommandProgress(string status)
        {
            DispatchProgress(status);
        }

        private async Task ShowConfigPopupAsync(SensorConfigData sensorConfig)
        {
            // Reset before the popup opens, so the flag reflects only edits made in this popup.
            sensorConfig.IsModifiedFlag = false;
            await _popup.ShowSensorConfigPopupAsync(sensorConfig, async result =>
            {
                if (result == DialogResult.Ok)
                {
                    if (sensorConfig.IsModifiedFlag)
                    {
                        await WriteConfigToSensorAsync(sensorConfig);
                    }
                    else
                    {
                        // Confirming without changes reports success with no configuration, so
                        // nothing is saved, but the success message can still appear.
                        DispatchResult(true, string.Empty);
                    }
                }
                else
                {
                    // Cancel sends no result callback from this branch.
                    Stop();
                }
            });
        }

        private async Task WriteConfigToSensorAsync(SensorConfigData sensorConfig)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = true;
            }

            await ExecuteSdkJobAsync();
        }

        void WriteConfig.ICallback.OnStatusChanged(string status)
        {
            DispatchProgress(status);
        }

        void WriteConfig.ICallback.OnEnd(bool isSuccessful, string message, SensorConfigData sensorConfig)
        {
            // The configuration returned by the job, not the one edited in the popup, is what gets
            // saved on success.
            DispatchResult(isSuccessful, message, sensorConfig);
        }

        private async Task SaveSensorConfigAsync(SensorConfigData sensorConfig)
        {
            // The null check lets the unchanged-confirm path report success without sending a
            // feature request.
            if (Parameters.Asset != null && sensorConfig != null)
            {
                var sensorConfigFeatureRequest = FeatureFactorySmartSensor.BuildSensorConfig(Parameters.Asset, sensorConfig);
                await new AddFeatureUseCase(ApiInvoker).ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    Feature = sensorConfigFeatureRequest
                });
            }
        }

        private void DispatchProgress(string status)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(Parameters.Asset, status);
            }
            Callback?.OnCommandProgress(status);
        }

        /// <summary>
        /// Async void so that void callback methods can call it; failure calls pass no
        /// configuration.
        /// </summary>
        private async void DispatchResult(bool isSuccessful, string message, SensorConfigData sensorConfig = null)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = false;
                Parameters.Asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(Parameters.Asset);
            }

            if (isSuccessful)
            {
                await SaveSensorConfigAsync(sensorConfig);
                // ShowErrorMessages also controls whether the success message is shown.
                if (Parameters.ShowErrorMessages)
                {
                    await _popup.ShowMessageAndAutoHideAsync(null, _localization.GetString("Text_WriteConfigSuccess"));
                }
                Callback?.OnWriteConfigSuccess();
            }
            else
            {
                // Failures show no popup here; only the message is passed to the caller.
                Callback?.OnWriteConfigFail(message);
            }
        }

        public new class Parameter : WriteConfig.Parameter
        {
        }

        public new interface ICallback
        {
            void OnWriteConfigSuccess();
            void OnWriteConfigFail(string message);
            void OnCommandProgress(string status);
        }
    }
}
