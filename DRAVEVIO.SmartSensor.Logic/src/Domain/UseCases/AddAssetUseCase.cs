/*
 * Creates an asset through the asset API and, on success, finishes setting it up in a fixed order:
 * fill in missing measurements from a firmware template, store the asset in the local repository,
 * upload pictures, send sensor features, download its firmware file, and only then report success.
 * On failure, the callback gets the API error together with a localized message. The sensor utils
 * are resolved on each call from the request's sensor type key. The created asset is kept in a
 * field that the helper methods read, so they only work after the success handler has set it. Both
 * fields are overwritten on every ExecuteAsync call.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AddAssetUseCase : IUseCase<AddAssetParameters, AddAssetUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _session;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepository;
        private readonly AddPictureForAssetUseCase _addPictureUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
        /// <summary>
        /// Assigned from the API response inside the success handler; the picture, feature and
        /// firmware steps all read it.
        /// </summary>
        private AssetExtendedResponse _asset;
        /// <summary>
        /// Resolved per run and used only to derive an extra feature request for the new asset.
        /// </summary>
        private ISensorUtils _sensorUtils;

        public AddAssetUseCase(IApiInvoker apiInvoker, ISessionStore session, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _session = session;
            _localization = localization;
            // The repository and sub-use cases are created here, and the sub-use cases share the
            // same api invoker.
            _assetRepository = new AssetRepository();
            _addPictureUseCase = new AddPictureForAssetUseCase(apiInvoker);
            _addFeatureUseCase = new AddFeatureUseCase(apiInvoker);
            _downloadFirmwareUseCase = new DownloadFirmwareUseCase(apiInvoker);
        }

        /// <summary>
        /// request and request.AddAssetRequest must not be null, because SensorTypeKey is read
        /// before any call; with a null callback, no outcome is reported.
        /// </summary>
        public async Task ExecuteAsync(AddAssetParameters request, ICallback callback = null)
        {
            _sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(request.AddAssetRequest.SensorTypeKey);
            await _apiInvoker.InvokeAsync(AssetApi
                .AddAsset(request.AddAssetRequest, request.AddAssetRequest.PlantUniqueID)
                .OnSuccesAsync(async asset =>
                {
                    _asset = asset;
                    // When the server sends no measurements, a template is looked up from the
                    // firmware version and configuration profile, so the stored asset always
                    // carries some.
                    if (asset.Measurements == null)
                        _asset.Measurements = await FirmwareUtils.GetMeasurementsTemplateAsync(asset.FirmwareVersion, asset.ConfigurationProfileID);
                    // Stored before the pictures and features, so the asset is already saved
                    // locally even if a later step throws.
                    await _assetRepository.PutAsync(_asset);
                    await AddPicturesAsync(request);
                    await AddSensorFeaturesAsync(request);
                    await DownloadFirmwareFileAsync(_asset);
                    // Success is reported only after every follow-up step has been awaited.
                    callback?.OnAddAssetSuccess(_asset);
                })
                .OnFailure((ApiError apiError) =>
                {
                    callback?.OnAddAssetError(apiError, GetErrorMessage(apiError));
                }));
        }

        public void Stop() { }

        private async Task AddPicturesAsync(AddAssetParameters request)
        {
            if (request.PictureRequests != null)
            {
                // Points each of the caller's picture parameters at the created asset before the
                // upload.
                request.PictureRequests.Foreach(p => p.Asset = _asset);
                await _addPictureUseCase.ExecuteAsync(request.PictureRequests);
            }
        }

        private async Task AddSensorFeaturesAsync(AddAssetParameters request)
        {
            // Runs first so that a derived feature request is included even when the caller
            // supplied none.
            AddAffectedSensorFeaturesByAddAsset(request);
            if (request.FeatureRequests?.Any() == true)
            {
                // Flattens the features of every request into one request for the new asset; for
                // example, requests holding 2 and 3 features become one request with 5.
                var sensorFeatureRequest = new SensorFeatureRequest
                {
                    UniqueId = request.AddAssetRequest.UniqueID,
                    SensorIdentifier = request.AddAssetRequest.DeviceID,
                    Features = request.FeatureRequests
                    .SelectMany(p => p.Features)
                    .ToList()
                };
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                {
                    Asset = _asset,
                    Feature = sensorFeatureRequest
                });
            }
        }

        private void AddAffectedSensorFeaturesByAddAsset(AddAssetParameters request)
        {
            // If _sensorUtils is null or returns null, nothing is added; null is passed as the
            // second argument.
            SensorFeatureRequest affectedSensorFeature = _sensorUtils?.GetAffectedSensorFeaturesByEditAsset(_asset, null);
            if (affectedSensorFeature != null)
            {
                // Creates the list when the caller passed none, so the derived request can be
                // added.
                if (request.FeatureRequests == null)
                    request.FeatureRequests = new List<SensorFeatureRequest>();
                request.FeatureRequests.Add(affectedSensorFeature);
            }
        }

        private async Task DownloadFirmwareFileAsync(AssetExtendedResponse asset)
        {
            // Downloads for this single asset only, with RemoveUnneededFiles turned off.
            await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters
            {
                Assets = new AssetExtendedResponse[] { asset },
                RemoveUnneededFiles = false
            });
        }
        /// <summary>
        /// A null error or any unlisted code falls through to the common message; SensorNotPaired
        /// uses the Error_SensorNotFound key.
        /// </summary>
        private string GetErrorMessage(ApiError apiError)
        {
            if (apiError != null)
            {
                switch (apiError.ErrorCode)
                {
                    case ApiErrorCode.SensorAlreadyAssigned:
                        return _localization.GetString("Error_SensorAlreadyAssigned");
                    case ApiErrorCode.SensorNotPaired:
                        return _localization.GetString("Error_SensorNotFound");
                }
            }
            return _localization.GetString("Error_Common");
        }

        /// <summary>
        /// Receives exactly one outcome per run: the created asset, or the error with its localized
        /// text.
        /// </summary>
        public interface ICallback
        {
            void OnAddAssetSuccess(AssetExtendedResponse response);
            void OnAddAssetError(ApiError error, string errorMessage);
        }
    }
}
