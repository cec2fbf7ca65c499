/*
 * Runs a sensor self-test only when the sensor type and firmware version have the "SensorSelfTest"
 * feature, and otherwise reports the test as unsupported. In both cases the caller gets a single
 * kind of callback that carries the result and whether the test was supported.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using SelfTest = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class SelfTestUseCase : SdkBaseUseCase<SelfTest.ISdkJob, SelfTestUseCase.Parameter, SelfTestUseCase.ICallback>, SelfTest.ICallback, ISdkJobCallback
    {
        public SelfTestUseCase(IApiInvoker apiInvoker) : base(apiInvoker)
        {
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // Parameters.SensorInfo must be set before execution, or the feature lookup throws a
            // NullReferenceException.
            var selfTestSupported = await IsSelfTestSupportedAsync();
            if (selfTestSupported)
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
            // Unsupported is signalled by a null result together with false.
            Callback?.OnSelfTestResult(null, false);
        }

        /// <summary>
        /// The success flag and message are ignored; the result is passed through with isSupported
        /// true, so the caller must inspect the result to judge the outcome.
        /// </summary>
        void SelfTest.ICallback.OnJobEnd(bool isSuccessful, string message, SelfTest.Result result)
        {
            Callback?.OnSelfTestResult(result, true);
        }

        private async Task<bool> IsSelfTestSupportedAsync()
        {
            // Support depends on both the sensor type and the firmware version, so the same sensor
            // type can be supported on one firmware and not on another.
            return await SensorFeatureUtils.HasFeatureAsync(Parameters.SensorInfo.SensorTypeKey.SensorType, Parameters.FirmwareVersion, "SensorSelfTest");
        }

        public new class Parameter : SelfTest.Parameter
        {
        }

        public new interface ICallback
        {
            void OnSelfTestResult(SelfTest.Result result, bool isSupported);
        }
    }
}
