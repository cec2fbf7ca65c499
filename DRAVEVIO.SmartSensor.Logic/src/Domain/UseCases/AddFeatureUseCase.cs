/*
 * Posts sensor feature values to the sensor API and, on success, merges them into the asset's
 * feature list and saves both the asset and the feature request locally. Before posting, the
 * request's sensor type id is set from the asset. The callback receives the merged list on success
 * or the ApiError on failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AddFeatureUseCase : IUseCase<AddFeatureUseCase.Parameters, AddFeatureUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepository;
        private readonly SensorFeatureRepository _sensorFeatureRepository;

        public AddFeatureUseCase(IApiInvoker apiInvoker)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = new AssetRepository();
            _sensorFeatureRepository = new SensorFeatureRepository();
        }

        public async Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {     
            // This overwrites any SensorTypeId already set on the request.
            parameters.Feature.SensorTypeId = (int)parameters.Asset.SensorType;
            
            await _apiInvoker.InvokeAsync(SensorApi.PostSensorFeatures(parameters.Feature)
                .OnSuccesAsync(async (bool result) =>
                {
                    // Merging and saving happen only when the asset already has a feature list;
                    // otherwise nothing is stored, and the callback still runs, with a null list.
                    if (parameters?.Asset?.Sensor?.Features != null)
                    {
                        var features = Concat(parameters.Asset.Sensor.Features, parameters.Feature.Features);
                        // ToList runs the grouping now and produces the List type the property
                        // requires.
                        parameters.Asset.Sensor.Features = features.ToList();
                        await _assetRepository.PutAsync(parameters.Asset);
                        await _sensorFeatureRepository.PutAsync(parameters.Feature);
                    }
                    
                    callback?.OnAddSensorFeatureSuccess(parameters.Asset?.Sensor?.Features);
                })
                .OnFailure((ApiError apiError) => { callback?.OnAddSensorFeatureError(apiError); }));           
        }

        public void Stop()
        {
            
        }

        private IEnumerable<SensorFeatureValueRequest> Concat(List<SensorFeatureValueRequest> features1, IList<SensorFeatureValueRequest> features2)
        {
            // Keeps one value per FeatureKey, the one with the latest TimeStamp: existing A at 1
            // plus new A at 5 and B at 2 yields A at 5 and B at 2.
            return EnumerableUtils.Concat<SensorFeatureValueRequest>(features1, features2).GroupBy(p => p.FeatureKey).Select(p => p.OrderByDescending(p2=>p2.TimeStamp).FirstOrDefault());
        }

        public class Parameters
        {
            public AssetExtendedResponse Asset { get;  set;  }
            public SensorFeatureRequest Feature { get;  set;  }
        }

        public interface ICallback
        {
            void OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features);
            void OnAddSensorFeatureError(ApiError error);
        }
    }
}
