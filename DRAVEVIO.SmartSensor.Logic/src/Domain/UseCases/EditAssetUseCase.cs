/*
 * Sends an asset edit to the server and, on success, brings local data and the caller's asset up
 * to date. A sensor-utility object is resolved by the asset's sensor type key. It decides whether
 * the edit affects a sensor feature. After the server accepts the edit, the returned asset is
 * stored, and its firmware file is downloaded. Any affected feature is then added through the
 * feature use case. Finally the server values are copied onto the caller's asset object and the
 * callback is told. A server error is passed straight to the callback.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class EditAssetUseCase : IUseCase<EditAssetUseCase.Parameters, EditAssetUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnEditAssetSuccess(AssetExtendedResponse response);
            void OnEditAssetError(ApiError error);
        }

        public class Parameters
        {
            public AssetExtendedResponse Asset { get; set; }
            public EditAssetRequest EditRequest { get; set; }
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepo;
        /// <summary>
        /// Shares this use case's API invoker, so firmware downloads use the same network path as
        /// the edit.
        /// </summary>
        private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;

        /// <summary>
        /// Resolved again on every ExecuteAsync call, because each asset may have a different
        /// sensor type.
        /// </summary>
        private ISensorUtils _sensorUtils;

        public EditAssetUseCase(IApiInvoker apiInvoker)
        {
            _apiInvoker = apiInvoker;
            _assetRepo = new AssetRepository();
            _downloadFirmwareUseCase = new DownloadFirmwareUseCase(apiInvoker);
            _addFeatureUseCase = new AddFeatureUseCase(apiInvoker);
        }

        public async Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            // The key comes from the asset being edited, so the feature check follows that asset's
            // sensor type.
            _sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(parameters.Asset.SensorTypeKey);

            await _apiInvoker.InvokeAsync(AssetApi.EditAsset(parameters.Asset, parameters.EditRequest)
                                     .OnSucces(async (AssetExtendedResponse assetResponse) =>
                                     {
                                         // Stored before the follow-ups so they work against the
                                         // saved asset, with the caller's authentication ID,
                                         // which the sync sends to the server from there.
                                         assetResponse.AuthenticationID = parameters.Asset.AuthenticationID;
                                         await _assetRepo.PutAsync(assetResponse);
                                         // Runs after the store, so the download works from the
                                         // asset record just saved.
                                         await DownloadFirmwareFileAsync(assetResponse);

                                         // Uses the caller's original asset and the edit request
                                         // to decide the feature. The feature itself is attached
                                         // to the server's response.
                                         await AddAffectedSensorFeaturesAsync(assetResponse, parameters);

                                         // Copies the server's values onto the caller's instance,
                                         // so objects already bound to it see the edit. This
                                         // happens only after the local store and the follow-ups
                                         // are done.
                                         Network.Mapping.DtoMapper.Map(assetResponse, parameters.Asset);

                                         callback?.OnEditAssetSuccess(assetResponse);
                                     })
                                     .OnFailure((ApiError apiError) =>
                                     {
                                         callback?.OnEditAssetError(apiError);
                                     }));
        }

        private async Task AddAffectedSensorFeaturesAsync(AssetExtendedResponse assetResponse, Parameters parameters)
        {
            // A missing utility object or a null result means the edit touched no feature, and
            // nothing more is sent.
            SensorFeatureRequest affectedFeature = _sensorUtils?.GetAffectedSensorFeaturesByEditAsset(parameters.Asset, parameters.EditRequest);
            if (affectedFeature != null)
            {
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = assetResponse, Feature = affectedFeature });
            }
        }

        public void Stop()
        {
        }

        private async Task DownloadFirmwareFileAsync(AssetExtendedResponse asset)
        {
            // Only the edited asset is passed. RemoveUnneededFiles is false so firmware files kept
            // for other assets stay in place.
            await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters
            {
                Assets = new[] { asset },
                RemoveUnneededFiles = false
            });
        }
    }
}
