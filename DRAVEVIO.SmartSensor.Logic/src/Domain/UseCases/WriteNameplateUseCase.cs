/*
 * Writes nameplate data to a sensor through the SDK job for its sensor type. The job's end result
 * is mapped to a success callback or to a failure callback carrying the job's message.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using WriteNameplate = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteNameplateUseCase : SdkBaseUseCase<WriteNameplate.ISdkJob, WriteNameplateUseCase.Parameter, WriteNameplateUseCase.ICallback>, WriteNameplate.ICallback
    {
        public WriteNameplateUseCase(IApiInvoker apiInvoker) : base(apiInvoker)
        {
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnNotSupportedForAssetType()
        {
            // An unsupported asset type is reported as a failure with an empty message.
            Callback?.OnWriteNameplateFail(string.Empty);
        }

        /// <summary>
        /// The message is passed on only on failure; on success it is dropped.
        /// </summary>
        void WriteNameplate.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                Callback?.OnWriteNameplateSuccess();
                return;
            }

            Callback?.OnWriteNameplateFail(message);
        }

        /// <summary>
        /// Hides the base parameter type; it adds nothing to WriteNameplate.Parameter.
        /// </summary>
        public new class Parameter : WriteNameplate.Parameter
        {
        }

        public new interface ICallback
        {
            void OnWriteNameplateSuccess();
            void OnWriteNameplateFail(string message);
        }
    }
}
