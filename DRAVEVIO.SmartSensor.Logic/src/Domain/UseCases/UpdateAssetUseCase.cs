/*
 * Refreshes one asset from the server and stores it and its event logs locally. ExecuteAsync first
 * fetches the asset by ID, copying status fields onto the caller's object and saving the server
 * copy in the asset repository. Only when that returns a non-null asset does it fetch all event
 * logs for the asset and save them. The success callback fires only when both calls return data; a
 * failure in either call reports the API error through OnAssetUpdateFail.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class UpdateAssetUseCase : IUseCase<AssetExtendedResponse, UpdateAssetUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnAssetUpdateSuccess(AssetExtendedResponse response);
            void OnAssetUpdateFail(ApiError error);
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepository;
        private readonly EventRepository _eventRepository;

        /// <summary>
        /// Both are set per ExecuteAsync call and read inside the API success and failure handlers.
        /// </summary>
        private ICallback _callback;
        private AssetExtendedResponse _selectedAsset;

        public UpdateAssetUseCase(IApiInvoker apiInvoker)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = new AssetRepository();
            _eventRepository = new EventRepository();
        }

        public async Task ExecuteAsync(AssetExtendedResponse selectedAsset, ICallback callback = null)
        {
            _selectedAsset = selectedAsset;
            _callback = callback;

            // A null result ends the update here, so event logs are not fetched after a failed
            // asset call.
            var asset = await UpdateAsset();

            if (asset != null)
            {
                var eventLog = await UpdateNotifications();

                // Any non-null list, even an empty one, counts as success.
                if (eventLog != null)
                {
                    // Passes the caller's asset, now holding the refreshed status fields, not the
                    // server copy.
                    _callback?.OnAssetUpdateSuccess(_selectedAsset);
                }
            }
        }

        private async Task<AssetExtendedResponse> UpdateAsset()
        {
            return await _apiInvoker.InvokeAsync(AssetApi.GetAsset(_selectedAsset.AssetID)
                .OnSucces(async (asset) =>
                {
                    // Copies only status fields onto the selected asset; the full server asset is
                    // stored in the repository, with the selected asset's authentication ID, which
                    // the sync sends to the server from there.
                    _selectedAsset.Measurements = asset.Measurements;
                    _selectedAsset.HealthStatus = asset.HealthStatus;
                    _selectedAsset.LastSyncTimeStamp = asset.LastSyncTimeStamp;
                    _selectedAsset.LastMeasurementTimeStamp = AssetUtils.GetLastMeasurementDateTime(asset);

                    asset.AuthenticationID = _selectedAsset.AuthenticationID;
                    await _assetRepository.PutAsync(asset);
                })
                .OnFailure((ApiError apiError) =>
                {
                    _callback?.OnAssetUpdateFail(apiError);
                }));
        }

        private async Task<List<EventLogResponse>> UpdateNotifications()
        {
            // The event log API takes a list of asset IDs, so the single ID is wrapped.
            var assetIds = new List<int>() { _selectedAsset.AssetID };

            return await _apiInvoker.InvokeAsync(EventLogApi.GetEventLogsByAssetId(EventLogType.All, assetIds)
                .OnSuccesAsync(async (response) =>
                {
                    // The response is stored as returned.
                    await _eventRepository.PutAsync(response);
                })
                .OnFailure((ApiError apiError) =>
                {
                    _callback?.OnAssetUpdateFail(apiError);
                }));
        }

        public void Stop() { }
    }
}
