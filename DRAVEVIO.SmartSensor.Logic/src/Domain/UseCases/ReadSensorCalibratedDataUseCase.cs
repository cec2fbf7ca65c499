/*
 * Reads calibrated data from a sensor through an SDK job and, on success, sends it to the server.
 * ExecuteUseCaseAsync resolves a nameplate builder keyed by the sensor type; without one it
 * reports failure, otherwise it marks the asset as communicating and runs the job. The job reports
 * through the explicitly implemented job callback: status changes update the asset's measurement
 * status text and are forwarded as progress. OnEnd clears the communicating flag, then either
 * saves the result and reports success, or reports failure. Saving posts a calibrated-data feature
 * and edits the asset's calibrated speed nameplate item.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadCalibratedData;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using System;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ReadSensorCalibratedDataUseCase : SdkBaseUseCase<ISdkJob, ReadSensorCalibratedDataUseCase.Parameter, ReadSensorCalibratedDataUseCase.ICallback>, ICallback
    {
        public class Parameter : Domain.Sensors.Contracts.Jobs.ReadCalibratedData.Parameter
        {

        }

        public interface ICallback
        {
            void OnReadCalibratedDataSuccess(Domain.Sensors.Contracts.Jobs.ReadCalibratedData.Result result);

            void OnReadCalibratedDataFail();

            void OnCommandProgress(string status);
        }

        private readonly EditAssetUseCase _editAssetUseCase;
        /// <summary>
        /// Set in ExecuteUseCaseAsync and used later by SaveSensorConfigAsync, so the job must not
        /// end before it is resolved.
        /// </summary>
        private INameplateModelBuilder _nameplateBuilder;

        public ReadSensorCalibratedDataUseCase(IApiInvoker apiInvoker) : base(apiInvoker)
        {
            _editAssetUseCase = new EditAssetUseCase(apiInvoker);
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            _nameplateBuilder = DependencyManager.ResolveKeyed<INameplateModelBuilder>(Parameters.SensorInfo.SensorTypeKey);
            if(_nameplateBuilder != null)
            {
                if (Parameters.Asset != null)
                {
                    // Only set when a builder was found and the job will run; OnEnd resets it to
                    // false.
                    Parameters.Asset.IsCommunicating = true;
                }
                
                await ExecuteSdkJobAsync();
            }
            else
            {
                OnNotSupportedForAssetType();
            }
        }

        protected override void OnNotSupportedForAssetType()
        {
            Callback?.OnReadCalibratedDataFail();
        }

        /// <summary>
        /// Called by the job while it runs; the asset's status text is built from the status string
        /// and passed on unchanged as progress.
        /// </summary>
        void Domain.Sensors.Contracts.Jobs.ReadCalibratedData.ICallback.OnStatusChanged(string status)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(Parameters.Asset, status);
            }
            Callback?.OnCommandProgress(status);
        }

        /// <summary>
        /// The success callback fires only after the feature post and nameplate edit have been
        /// awaited, so listeners see the saved data.
        /// </summary>
        async void Domain.Sensors.Contracts.Jobs.ReadCalibratedData.ICallback.OnEnd(bool isSuccessful, string message, Domain.Sensors.Contracts.Jobs.ReadCalibratedData.Result result)
        {
            if (Parameters.Asset != null)
            {
                Parameters.Asset.IsCommunicating = false;
                // Without a status argument the text reverts to the last-sync form once the job is
                // over.
                Parameters.Asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(Parameters.Asset);
            }

            if (isSuccessful)
            {
                await SaveSensorConfigAsync(result.CalibratedData);
                Callback?.OnReadCalibratedDataSuccess(result);                
            }
            else
            {
                Callback?.OnReadCalibratedDataFail();
            }                      
        }

        private async Task SaveSensorConfigAsync(Logic.DataModels.Models.SensorCalibratedData calibratedData)
        {
            // A measured current of exactly 0 skips all saving, yet OnEnd still reports success
            // for that result.
            if(Parameters.Asset != null && calibratedData.MeasuredCurrent != 0)
            {
                // Post SensorCalibratedData feature                
                var feature = FeatureFactorySmartSensor.BuildSensorCalibratedData(Parameters.Asset, calibratedData);
                await new AddFeatureUseCase(ApiInvoker).ExecuteAsync(new AddFeatureUseCase.Parameters()
                {
                    Asset = Parameters.Asset,
                    Feature = feature
                });

                // Update the calibrated speed nameplate item with the calculated value
                var nameplatePropertyResponse = await _nameplateBuilder.BuildNameplateDataItemForServerAsync("CalibratedSpeed", calibratedData.CalibratedSpeed.ToString());
                // When the builder returns null for the CalibratedSpeed item, only the feature is
                // posted and the asset is not edited.
                if(nameplatePropertyResponse != null)
                {
                    await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters()
                    {
                        Asset = Parameters.Asset,
                        EditRequest = new EditAssetRequest(Parameters.Asset, nameplatePropertyResponse)
                    });
                }                                             
            }   
        }
    }
}
