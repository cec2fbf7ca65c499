#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Network.Configuration.Apis;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Filter;
using DRAVEVIO.DataTransferObjects.Sensor;
using Refit;
using System.Net.Http;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for asset endpoints; the Refit route attributes are not declared here, and
    /// the generated client keys its calls by these method names.
    /// </summary>
    public interface IAssetApi
    {
        /// <summary>
        /// The HttpClient that the generated implementation sends requests through.
        /// </summary>
        System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// A null organizationId is passed through unchanged to the request builder.
        /// </summary>
        Task<List<AssetExtendedResponseDTO>> GetAssetsAsync(int? organizationId);

        Task<List<AssetResponseDTO>> GetAssetsListAsync(int? organizationId);

        Task<DataTransferObjects.Asset.AssetExtendedResponseDTO> AddAssetAsync(DataTransferObjects.Asset.AssetAddRequestDTO addAssetRequest);

        Task<List<AssetSimpleResponseDTO>> GetRegisteredAssetsAsync(int organizationId);

        Task<AssetPictureResponseDTO> AddPictureAsync(int assetId, AssetPictureRequestDTO picture);

        /// <summary>
        /// Refit resolves calls by method name, so overloads or renames must be matched in the
        /// generated class.
        /// </summary>
        Task DeletePictureAsync(int assetId, String uniqueID, AssetPictureType type);

        Task<AssetExtendedResponseDTO> EditAssetAsync(int assetID, AssetEditRequestDTO editAssetRequest);

        Task AddAssetToFavoriteAsync(int assetID);

        Task RemoveAssetFromFavoriteAsync(int assetID);

        Task DeleteAssetAsync(int assetID, AssetDeleteRequestDTO assetDeleteRequestDTO);

        Task TransferAssetToUser(int assetId, AssetToUserRequestDTO assetToUserRequestDTO);
        
        Task TransferAssetToGroup(int assetId, AssetToGroupRequestDTO assetToUserRequestDTO);
        
        Task<AssetLabelResponseDTO> AddLabelAsync(int assetId, AssetLabelAddRequestDTO addLabelRequestDTO);

        Task<AssetExtendedResponseDTO> GetAssetAsync(int assetId);

        Task<AssetExtendedResponseDTO> ReplaceSensorAsync(int assetId,
            SensorReplaceRequestDTO sensorReplaceRequestDTO);

        Task<List<DataTransferObjects.KeyValueResponseDTO>> GetAssetProductInfoAsync(String serialNumber);

        Task<List<SparePartItemDTO>> GetAssetSparePartsInfoAsync(string serialNumber);

        Task TakeResponsibilityAsync(int assetID);

        Task<BearingDataResponseDTO> GetBearingDataAsync(String bearingPartNumber);
    }
}
