/*
 * Writes a firmware image stored on the device to a sensor, using the shared SDK use-case base,
 * and reports progress to the caller. ExecuteUseCaseAsync first requires the asset to report an
 * available update. It then looks up the stored firmware file for that update's ID and picks
 * either its firmware content or its flashloader content. Missing content ends with a failure
 * message. Otherwise the Connecting state is reported and the SDK job starts. The job's progress,
 * state changes and final outcome reach the explicit interface methods, which forward them to the
 * caller's callback.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteFirmwareUseCase : SdkBaseUseCase<ISdkJob, WriteFirmwareUseCase.Parameter, WriteFirmwareUseCase.ICallback>, Domain.Sensors.Contracts.Jobs.WriteFirmware.ICallback
    {
        public class Parameter : Domain.Sensors.Contracts.Jobs.WriteFirmware.Parameter
        {
            /// <summary>
            /// Chooses which content of the stored firmware file is written: the flashloader
            /// content when true, the firmware content otherwise.
            /// </summary>
            public bool IsFlashLoader { get; set; }
        }

        public interface ICallback
        {
            void OnFirmwareUpdateProgress(int percentage);
            void OnFirmwareUpdateStateChanged(State state);
            void OnFirmwareUpdateSuccess();
            void OnFirmwareUpdateFail(string message);
        }

        private readonly ILocalization _localization;
        private readonly FirmwareFileRepository _firmwareFileRepository;

        public WriteFirmwareUseCase(IApiInvoker apiInvoker, ILocalization localization) :
            base(apiInvoker)
        {
            _firmwareFileRepository = new FirmwareFileRepository();
            _localization = localization;
        }

        protected async override Task ExecuteUseCaseAsync()
        {
            // A null parameter, asset or update record counts the same as no update being
            // available.
            if (Parameters?.Asset?.FirmwareUpdate?.UpdateAvailable == true)
            {
                int firmwareId = Parameters.Asset.FirmwareUpdate.UpdateFirmwareID;
                // The file is found by the update's firmware ID, so it must already be in the
                // local repository before this runs.
                var firmwareFile = await _firmwareFileRepository.FindAsync(p => p.FirmwareId == firmwareId);

                // The chosen content is written into Parameters, which the SDK job then reads. A
                // missing file leaves it null and takes the no-file branch.
                Parameters.FirmwareContent = Parameters.IsFlashLoader ?
                                             firmwareFile?.FlashloaderContent :
                                             firmwareFile?.FirmwareContent;

                if (!string.IsNullOrEmpty(Parameters.FirmwareContent))
                {
                    // Reported before the job starts, so the caller sees a state change even
                    // before the job sends its own.
                    Callback?.OnFirmwareUpdateStateChanged(State.Connecting);
                    await ExecuteSdkJobAsync();
                }
                else
                {
                    Callback?.OnFirmwareUpdateFail(_localization.GetString("FirmwareUpdate_NoFile"));
                }
            }
            else
            {
                Callback?.OnFirmwareUpdateFail(_localization.GetString("FirmwareUpdate_NoAvailable"));
            }
        }

        protected override void OnNotSupportedForAssetType()
        {
            // Reports the failure with an empty message, unlike the two localized failures above.
            Callback?.OnFirmwareUpdateFail(string.Empty);
        }

        void Domain.Sensors.Contracts.Jobs.WriteFirmware.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            // The job's message is passed on only when the job failed. On success it is not
            // forwarded.
            if (isSuccessful)
            {
                Callback?.OnFirmwareUpdateSuccess();
            }
            else
            {
                Callback?.OnFirmwareUpdateFail(message);
            }
        }

        void Domain.Sensors.Contracts.Jobs.WriteFirmware.ICallback.OnJobFirmwareUpdateProgress(int percentage)
        {
            Callback?.OnFirmwareUpdateProgress(percentage);
        }

        void Domain.Sensors.Contracts.Jobs.WriteFirmware.ICallback.OnJobFirmwareUpdateStateChanged(State state)
        {
            Callback?.OnFirmwareUpdateStateChanged(state);
        }
    }
}
