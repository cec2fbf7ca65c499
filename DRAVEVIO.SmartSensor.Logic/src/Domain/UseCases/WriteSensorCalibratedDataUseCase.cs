/*
 * Runs a read-confirm-write round for a sensor's calibrated data. First a nameplate builder is
 * resolved for the sensor type; without one the asset type is unsupported. The calibrated data is
 * read with ReadSensorCalibratedDataUseCase, with this class as its callback, and shown in a
 * popup. If the user confirms, the measured current is copied into the parameters and the write
 * job runs. On cancel the round is stopped, which also stops the inner read. When the write ends,
 * DispatchResult clears the asset's communicating flag. On success it saves the data as a feature,
 * updates the asset's CalibratedSpeed nameplate item and shows a message before reporting success.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Threading.Tasks;
using ReadCalibratedData = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadCalibratedData;
using WriteCalibratedData = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCalibratedData;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteSensorCalibratedDataUseCase : SdkBaseUseCase<WriteCalibratedData.ISdkJob, WriteSensorCalibratedDataUseCase.Parameter, WriteSensorCalibratedDataUseCase.ICallback>, ReadSensorCalibratedDataUseCase.ICallback, WriteCalibratedData.ICallback
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly EditAssetUseCase _editAssetUseCase;
        private readonly ReadSensorCalibratedDataUseCase _readSensorCalibratedDataUseCase;
        /// <summary>
        /// Resolved on each run in ExecuteUseCaseAsync and used later when saving, so it is not
        /// readonly.
        /// </summary>
        private INameplateModelBuilder _nameplateBuilder;

        public WriteSensorCalibratedDataUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization) : base(apiInvoker)
        {
            _popup = popup;
            _localization = localization;
            _editAssetUseCase = new EditAssetUseCase(apiInvoker);
            _readSensorCalibratedDataUseCase = new ReadSensorCalibratedDataUseCase(apiInvoker);
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // A null builder is treated as an unsupported sensor type.
            _nameplateBuilder = DependencyManager.ResolveKeyed<INameplateModelBuilder>(Parameters.SensorInfo.SensorTypeKey);

            if (_nameplateBuilder != null)
            {
                await ReadCalibratedDataFromSensorAsync();
            }
            else
            {
                OnNotSupportedForAssetType();
            }
        }

        /// <summary>
        /// Stopping this use case also stops the inner read, which may still be running.
        /// </summary>
        protected override void StopUseCase()
        {
            _readSensorCalibratedDataUseCase.Stop();
        }

        protected override void OnNotSupportedForAssetType()
        {
            Callback?.OnWriteCalibratedDataFail();
        }

        private async Task ReadCalibratedDataFromSensorAsync()
        {
            // Connection auto-close is turned off for the read, since a write job may follow in
            // the same round.
            await _readSensorCalibratedDataUseCase.ExecuteAsync(new ReadSensorCalibratedDataUseCase.Parameter
            {
                Asset = Parameters.Asset,
                AutoConnectionClose = false
            }, this);
        }

        /// <summary>
        /// Async void because the callback interface returns void; the read use case does not wait
        /// for the popup.
        /// </summary>
        async void ReadSensorCalibratedDataUseCase.ICallback.OnReadCalibratedDataSuccess(ReadCalibratedData.Result result)
        {
            await ShowCalibratedDataPopupAsync(result.CalibratedData);
        }

        /// <summary>
        /// A read failure goes through the same dispatch as a write failure, so the asset's
        /// communicating flag is cleared here too.
        /// </summary>
        void ReadSensorCalibratedDataUseCase.ICallback.OnReadCalibratedDataFail()
        {
            DispatchResult(false);
        }

        void ReadSensorCalibratedDataUseCase.ICallback.OnCommandProgress(string status)
        {
            DispatchProgress(status);
        }

        private async Task ShowCalibratedDataPopupAsync(SensorCalibratedData calibratedData)
        {
            await _popup.ShowSensorCalibratedDataPopupAsync(calibratedData, async result =>
            {
                if (result == DialogResult.Ok)
                {
                    await WriteCalibratedDataToSensorAsync(calibratedData);
                }
                else
                {
                    // The cancel branch itself sends no result callback.
                    Stop();
                }
            });
        }

        private async Task WriteCalibratedDataToSensorAsync(SensorCalibratedData calibratedData)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = true;
            }

            // The measured current confirmed in the popup is put into the parameters before the
            // write job runs.
            Parameters.MeasuredCurrent = calibratedData.MeasuredCurrent;

            await ExecuteSdkJobAsync();
        }

        void WriteCalibratedData.ICallback.OnStatusChanged(string status)
        {
            DispatchProgress(status);
        }

        void WriteCalibratedData.ICallback.OnEnd(bool isSuccessful, string message, SensorCalibratedData calibratedData)
        {
            // The job's message is dropped; callers get only success or failure.
            DispatchResult(isSuccessful, calibratedData);
        }

        /// <summary>
        /// When Asset is null nothing is saved and no message is shown, but DispatchResult still
        /// reports success.
        /// </summary>
        private async Task SaveSensorCalibratedDataAsync(SensorCalibratedData calibratedData)
        {
            if (Parameters.Asset != null)
            {
                var sensorCalibratedDataFeatureRequest = FeatureFactorySmartSensor.BuildSensorCalibratedData(Parameters.Asset, calibratedData);
                await new AddFeatureUseCase(ApiInvoker).ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = Parameters.Asset,
                    Feature = sensorCalibratedDataFeatureRequest
                });

                // The builder may return null, in which case the asset's nameplate is left
                // unchanged.
                var data = await _nameplateBuilder.BuildNameplateDataItemForServerAsync("CalibratedSpeed", calibratedData.CalibratedSpeed.ToString());
                if (data != null)
                {
                    await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
                    {
                        Asset = Parameters.Asset,
                        EditRequest = new EditAssetRequest(Parameters.Asset, data)
                    });
                }

                // The success message is shown only after both server updates have been awaited.
                await _popup.ShowMessageAndAutoHideAsync(null, _localization.GetString("Text_WriteMeasuredCurrentSuccess"));
            }
        }

        /// <summary>
        /// Async void so that void callback methods can call it; calibratedData defaults to null
        /// for failure calls, where it is not used.
        /// </summary>
        private async void DispatchResult(bool isSuccessful, SensorCalibratedData calibratedData = null)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = false;
                Parameters.Asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(Parameters.Asset);
            }

            if (isSuccessful)
            {
                // Saving runs before the success callback; if it throws, the callback is not
                // reached.
                await SaveSensorCalibratedDataAsync(calibratedData);
                Callback?.OnWriteCalibratedDataSuccess();
            }
            else
            {
                Callback?.OnWriteCalibratedDataFail();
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

        public new class Parameter : WriteCalibratedData.Parameter
        {
        }

        public new interface ICallback
        {
            void OnWriteCalibratedDataSuccess();
            void OnWriteCalibratedDataFail();
            void OnCommandProgress(string status);
        }
    }
}
