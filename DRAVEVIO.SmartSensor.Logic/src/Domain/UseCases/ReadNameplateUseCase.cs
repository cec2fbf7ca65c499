/*
 * Reads a sensor's nameplate through the SDK ReadNameplate job. When the job succeeds but reports
 * that no nameplate is set, and the caller supplied NameplateToBeRestored, it writes that
 * nameplate back with WriteNameplateUseCase. Each path ends in an OnReadNameplateFinish or
 * OnReadNameplateFail call. After a restore, the finish result is built from the asset and the
 * restored nameplate rather than from the job's result. UpdateStatus keeps the asset's
 * communicating flag and status text in step with the progress sent to the caller.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ReadNameplateUseCase
        : SdkBaseUseCase<ReadNameplate.ISdkJob, ReadNameplateUseCase.Parameter, ReadNameplateUseCase.ICallback>, Sensors.Contracts.Jobs.ReadNameplate.ICallback, Sensors.Contracts.Jobs.ISdkJobCallback, WriteNameplateUseCase.ICallback
    {
        public class Parameter : Sensors.Contracts.Jobs.ReadNameplate.Parameter
        {
            /// <summary>
            /// When set, it is written to the sensor only if the read succeeds and finds no
            /// nameplate.
            /// </summary>
            public NameplateData NameplateToBeRestored { get; set; }
        }

        public interface ICallback
        {
            void OnReadNameplateFinish(Result result);
            void OnReadNameplateFail();
            void OnCommandProgress(string status);
        }

        private readonly ILocalization _localization;
        private readonly WriteNameplateUseCase _writeNameplateUseCase;
        
        public ReadNameplateUseCase(IApiInvoker apiInvoker, ILocalization localization)
            : base(apiInvoker)
        {
            _localization = localization;
            _writeNameplateUseCase = new WriteNameplateUseCase(apiInvoker);
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // The asset is optional, and every asset update in this class is skipped when it is
            // null.
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = true;
            }
            await ExecuteSdkJobAsync();
        }

        protected override void OnNotSupportedForAssetType()
        {
            Callback?.OnReadNameplateFail();
        }

        protected override void StopUseCase()
        {
            // Only the nested write is stopped here; this method does not touch the read job.
            _writeNameplateUseCase.Stop();
        }

        void Sensors.Contracts.Jobs.ReadNameplate.ICallback.OnStatusChanged(string status)
        {
            if (Parameters.Asset != null)
            {
                // The status goes into the asset's status text as well as to the caller.
                Parameters.Asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(Parameters.Asset, status);
            }
            Callback?.OnCommandProgress(status);
        }

        void Sensors.Contracts.Jobs.ReadNameplate.ICallback.OnEnd(bool isSuccessful, bool noNameplateSet, string message, Result result)
        {
            // Restoring also needs an asset, because the write takes the asset and its firmware
            // version.
            if (isSuccessful && noNameplateSet && Parameters.NameplateToBeRestored != null && Parameters.Asset != null)
            {
                // The restore status keeps IsCommunicating true, since UpdateStatus sets it true
                // for any non-null status.
                UpdateStatus(_localization.GetString("SmartSensorCustomEvent_RestoreNameplate"));
                ExecuteWriteNameplateUseCase();
            }
            else
            {             
                // Called without a status: IsCommunicating becomes false, the text falls back to
                // the last-sync form, and no progress event is sent.
                UpdateStatus();
                if (isSuccessful)
                {
                    Callback?.OnReadNameplateFinish(result);
                }
                else
                {
                    Callback?.OnReadNameplateFail();
                }
            }
        }

        private async void ExecuteWriteNameplateUseCase()
        {
            // Runs with this instance as callback and takes AutoConnectionClose and
            // ShowErrorMessages from the read request. The method is async void, so OnEnd returns
            // before the write finishes.
            await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
            {
                Asset = Parameters.Asset,
                FirmwareVersion = Parameters.Asset.FirmwareVersion,
                Nameplate = Parameters.NameplateToBeRestored,
                AutoConnectionClose = Parameters.AutoConnectionClose,
                ShowErrorMessages = Parameters.ShowErrorMessages
            }, this);
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess()
        {
            UpdateStatus();
            // The job's result is not kept, so the result is rebuilt from the asset's device ID
            // and firmware and from the nameplate just written.
            Callback?.OnReadNameplateFinish(new Result
            {
                DeviceId = Parameters.Asset.DeviceID,
                Firmware = Parameters.Asset.FirmwareVersion,
                Nameplate = Parameters.NameplateToBeRestored,
            });     
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
        {
            UpdateStatus();
            // The write's message is dropped, and the caller only learns that the read failed.
            Callback?.OnReadNameplateFail();
        }

        private void UpdateStatus(string status = null)
        {
            if (Parameters.Asset != null)
            {
                // For example, UpdateStatus("Restoring") marks the asset communicating and sends
                // progress, while UpdateStatus() clears the flag and sends nothing.
                Parameters.Asset.IsCommunicating = status != null;
                Parameters.Asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(Parameters.Asset, status);
            }
            if (status != null)
            {
                Callback?.OnCommandProgress(status);
            }
        }
    }
}
