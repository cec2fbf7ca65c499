/*
 * Runs a shock-detection job on a sensor through the shared SDK use-case base and returns its
 * result through the callback. ExecuteUseCaseAsync first checks whether the sensor type supports
 * the "ShockDetection" feature at the given firmware version. If it does, the base class runs the
 * SDK job, whose end reaches OnJobEnd. If it does not, a NotSupported result is reported. Both
 * paths end in DispatchResult.
 */
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ShockDetectionUseCase : SdkBaseUseCase<ISdkJob, ShockDetectionUseCase.Parameter, ShockDetectionUseCase.ICallback>, Domain.Sensors.Contracts.Jobs.ShockDetection.ICallback
    {
        public class Parameter : Domain.Sensors.Contracts.Jobs.ShockDetection.Parameter
        {
        }

        public interface ICallback
        {
            void OnShockDetectionResult(Result result);
        }

        public ShockDetectionUseCase(Network.Contracts.IApiInvoker apiInvoker) :
            base(apiInvoker)
        { }

        protected async override Task ExecuteUseCaseAsync()
        {
            bool isSupported = await IsShockDetectionSupportedAsync();
            if (isSupported)
            {
                await ExecuteSdkJobAsync();
            }
            else
            {
                OnNotSupportedForAssetType();
            }
        }

        protected override void OnNotSupportedForAssetType()
        {
            var result = new Result
            {
                Status = ResultStatus.NotSupported
            };
            DispatchResult(result);
        }

        /// <summary>
        /// Only the job's result object is forwarded. The success flag and message are not passed
        /// on, so the caller reads the outcome from the result's own status.
        /// </summary>
        void Domain.Sensors.Contracts.Jobs.ShockDetection.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            DispatchResult(result);
        }

        private void DispatchResult(Result result)
        {
            Callback?.OnShockDetectionResult(result);
        }

        private async Task<bool> IsShockDetectionSupportedAsync()
        {
            // The check depends on both the sensor type and the firmware version, so one sensor
            // type can be supported on some firmware versions and not on others.
            return await SensorFeatureUtils.HasFeatureAsync(Parameters.SensorInfo.SensorTypeKey.SensorType,
                                                            Parameters.FirmwareVersion,
                                                            "ShockDetection");
        }
    }
}
