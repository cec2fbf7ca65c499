/*
 * Runs the set-synchronization SDK job only after confirming support for both the sensor type and
 * the firmware version. The job's end callback becomes either success with the synchronization
 * feature or failure with the job's message. An unsupported sensor gets a localized not-supported
 * error.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetSynchronization;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class SetSynchronizationUseCase :
        SdkBaseUseCase<ISdkJob, SetSynchronizationUseCase.Parameter, SetSynchronizationUseCase.ICallback>,
        Sensors.Contracts.Jobs.SetSynchronization.ICallback
    {
        public new class Parameter : Sensors.Contracts.Jobs.SetSynchronization.Parameter
        {

        }

        private readonly ILocalization _localization;

        public interface ICallback
        {
            void OnSetSynchronizationSuccess(SensorFeatureRequest synchronizationFeature);
            void OnSetSynchronizationFail(string message);
        }

        public SetSynchronizationUseCase(IApiInvoker apiInvoker, ILocalization localization) :
            base(apiInvoker)
        {
            _localization = localization;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // Support is checked again here with the stored sensor info before the job runs.
            var isSupported = await IsSupportedAsync(Parameters.SensorInfo.SensorTypeKey, Parameters.SensorInfo.FirmwareVersion);
            if (isSupported)
            {
                await ExecuteSdkJobAsync();
                return;
            }
            
            OnNotSupportedForAssetType();
        }

        protected override void OnNotSupportedForAssetType()
        {
            Callback?.OnSetSynchronizationFail(_localization.GetString("Error_SyncSpeedNotSupported"));
        }
        
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            var sdkJob = DependencyManager.ResolveKeyed<ISdkJob>(sensorTypeKey);

            // The job's firmware check runs only when a job is registered for the type; otherwise
            // the result is false.
            var isSupported = IsSupported(sensorTypeKey);

            if (isSupported)
            {
                isSupported = await sdkJob.IsSupportedAsync(sensorTypeKey, firmwareVersion);
            }

            return isSupported;
        }

        void Sensors.Contracts.Jobs.SetSynchronization.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            if (isSuccessful)
            {
                // A null job result gives a null feature on success.
                Callback.OnSetSynchronizationSuccess(result?.SynchronizationFeature);
                return;
            }

            Callback.OnSetSynchronizationFail(message);
        }
    }
}
