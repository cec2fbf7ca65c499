/*
 * Declares the asset endpoints for Refit to implement as HTTP calls. Each attribute gives the verb
 * and a path relative to the client's base address; path placeholders are filled from matching
 * parameters, [Body] parameters are serialized as the request body, and the remaining simple
 * parameters go into the query string. Methods returning a plain Task carry no response content.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Sensor;
using Refit;
using System.Net.Http;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for asset endpoints; every call carries the signed-in user's token, and
    /// the generated client keys its calls by these method names.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IAssetApi
    {
        /// <summary>
        /// Refit fills this with the HttpClient behind the generated client, giving access to its
        /// base address and settings.
        /// </summary>
        System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// A null organizationId is left out of the query string; this call returns extended DTOs,
        /// while /Assets/List returns the plainer AssetResponseDTO.
        /// </summary>
        [Get("/Assets")]
        Task<List<AssetExtendedResponseDTO>> GetAssetsAsync(int? organizationId);

        [Get("/Assets/List")]
        Task<List<AssetResponseDTO>> GetAssetsListAsync(int? organizationId);

        [Post("/Assets")]
        Task<DataTransferObjects.Asset.AssetExtendedResponseDTO> AddAssetAsync([Body] DataTransferObjects.Asset.AssetAddRequestDTO addAssetRequest);

        [Get("/Assets/Registered")]
        Task<List<AssetSimpleResponseDTO>> GetRegisteredAssetsAsync(int organizationId);

        [Post("/Assets/{assetId}/Pictures")]
        Task<AssetPictureResponseDTO> AddPictureAsync(int assetId, [Body] AssetPictureRequestDTO picture);

        /// <summary>
        /// uniqueID fills the path, while type is sent as a query parameter.
        /// </summary>
        [Delete("/Assets/{assetId}/Pictures/{uniqueID}")]
        Task DeletePictureAsync(int assetId, String uniqueID, AssetPictureType type);

        [Put("/Assets/{assetID}")]
        Task<AssetExtendedResponseDTO> EditAssetAsync(int assetID, [Body] AssetEditRequestDTO editAssetRequest);

        [Post("/Assets/{assetID}/Favorite")]
        Task AddAssetToFavoriteAsync(int assetID);

        [Delete("/Assets/{assetID}/Favorite")]
        Task RemoveAssetFromFavoriteAsync(int assetID);

        /// <summary>
        /// This DELETE carries a request body, unlike the other deletes here.
        /// </summary>
        [Delete("/Assets/{assetID}")]
        Task DeleteAssetAsync(int assetID, [Body] AssetDeleteRequestDTO assetDeleteRequestDTO);

        [Put("/Assets/{assetId}/TransferToUser")]
        Task TransferAssetToUser(int assetId, [Body] AssetToUserRequestDTO assetToUserRequestDTO);
        
        [Put("/Assets/{assetId}/TransferToGroup")]
        Task TransferAssetToGroup(int assetId, [Body] AssetToGroupRequestDTO assetToUserRequestDTO);
        
        [Post("/Assets/{assetId}/Labels")]
        Task<AssetLabelResponseDTO> AddLabelAsync(int assetId, [Body] AssetLabelAddRequestDTO addLabelRequestDTO);

        [Get("/Assets/{assetId}")]
        Task<AssetExtendedResponseDTO> GetAssetAsync(int assetId);

        [Put("/Assets/{assetId}/Sensor")]
        Task<AssetExtendedResponseDTO> ReplaceSensorAsync(int assetId,
            [Body] SensorReplaceRequestDTO sensorReplaceRequestDTO);

        /// <summary>
        /// serialNumber is sent in the query string, e.g. /Assets/ProductInfo?serialNumber=
        /// followed by the value.
        /// </summary>
        [Get("/Assets/ProductInfo")]
        Task<List<DataTransferObjects.KeyValueResponseDTO>> GetAssetProductInfoAsync(String serialNumber);

        [Get("/Assets/SpareParts")]
        Task<List<SparePartItemDTO>> GetAssetSparePartsInfoAsync(string serialNumber);

        /// <summary>
        /// A PUT with no body, whose only input is the asset ID in the path.
        /// </summary>
        [Put("/Assets/{assetID}/Responsibility")]
        Task TakeResponsibilityAsync(int assetID);

        [Get("/Assets/BearingData")]
        Task<BearingDataResponseDTO> GetBearingDataAsync(String bearingPartNumber);
    }
}
