/*
 * Connects the firmware-version SDK job to a use case that has its own two-method callback.
 * ExecuteUseCaseAsync passes control to the base class's SDK job runner. The job reports back
 * through the explicitly implemented job callback. OnEnd then forwards the result either as a
 * success carrying the version string or as a failure carrying a message.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ReadFirmwareVersionUseCase : SdkBaseUseCase<ISdkJob, ReadFirmwareVersionUseCase.Parameter, ReadFirmwareVersionUseCase.ICallback>, DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ICallback
    {
        public interface ICallback
        {
            void OnFirmwareVersionReadSuccess(string firmwareVersion);

            void OnFirmwareVersionReadFail(string message);
        }

        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.Parameter
        {
        }

        public ReadFirmwareVersionUseCase(IApiInvoker apiInvoker)
            : base(apiInvoker)
        {}

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnNotSupportedForAssetType()
        {
            // An unsupported asset type is reported as a failure with a null message, so receivers
            // must cope with having no text.
            Callback?.OnFirmwareVersionReadFail(null);
        }

        void DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ICallback.OnEnd(bool isSuccessful, string message, string firmwareVersion)
        {
            // Only isSuccessful picks the branch: a failure drops the firmware version, and a
            // success drops the message.
            if (isSuccessful)
            {
                Callback?.OnFirmwareVersionReadSuccess(firmwareVersion);
            }
            else
            {
                Callback?.OnFirmwareVersionReadFail(message);
            }
        }
    }
}
