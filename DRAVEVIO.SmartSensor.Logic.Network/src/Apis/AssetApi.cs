/*
 * Static wrappers that expose asset operations of the IAssetApi service client as IApiCall
 * objects. Each method builds an async lambda that maps the app-side model to a DTO, awaits the
 * matching Api call, and maps the DTO reply back; calls whose endpoint returns nothing yield true.
 * Creating the IApiCall does not run the lambda here; it is handed to CreateApiCall or
 * CreateSyncableApiCall from BaseApi. Add, edit, delete, favorite and picture changes use the
 * syncable form, which also receives a ChangeLog, a locally built result of the call's type and a
 * flag that is true when a required id is 0. The mapping profile comes from ProvideMapProfile, and
 * picture downloads go through AzureBlobAccessor instead of Api.
 */
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.SmartSensor.Logic.DataModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Mapping;
using DRAVEVIO.SmartSensor.Logic.Network.Service.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Utils;
using AutoMapper;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    public class AssetApi : BaseApi<Network.Service.Apis.IAssetApi>
    {
        public static IApiCall<List<AssetExtendedResponse>> GetAssets(int? organizationId)
        {
            return CreateApiCall(async () =>
            {
                return Map<List<AssetExtendedResponse>>(await Api.GetAssetsAsync(organizationId));
            });
        }

        public static IApiCall<List<AssetResponse>> GetAssetsList(int? organizationId)
        {
            return CreateApiCall(async () =>
            {
                return Map<List<AssetResponse>>(await Api.GetAssetsListAsync(organizationId));
            });
        }

        /// <summary>
        /// The syncable call gets true as its local result and raises its flag when AssetId is 0.
        /// The whole request object is stored as the ChangeLog Parameter, not only its id.
        /// </summary>
        public static IApiCall<bool> DeleteAsset(DeleteAssetRequest deleteAssetRequest)
        {
            return CreateSyncableApiCall(
                async () =>
                {
                    AssetDeleteRequestDTO request = Map<AssetDeleteRequestDTO>(deleteAssetRequest);

                    // The id goes in the route argument while the mapped DTO carries the remaining
                    // delete fields, so both come from the same request.
                    await Api.DeleteAssetAsync(deleteAssetRequest.AssetId, request);
                    return true;
                },
                new ChangeLog
                {
                    Method = ChangeMethod.Delete,
                    Type = EntityType.Asset,
                    Parameter = deleteAssetRequest
                }, true, deleteAssetRequest.AssetId == 0);
        }

        /// <summary>
        /// The ChangeLog identifies the asset by UniqueID rather than AssetID, so it still names
        /// the asset when AssetID is 0.
        /// </summary>
        public static IApiCall<bool> ChangeFavoriteState(AssetExtendedResponse asset, bool newFavouriteState)
        {
            return CreateSyncableApiCall(
                async () =>
                {
                    // The flag picks which of the two endpoints is called; there is no single
                    // endpoint taking the state.
                    if (newFavouriteState)
                    {
                        await Api.AddAssetToFavoriteAsync(asset.AssetID);
                    }
                    else
                    {
                        await Api.RemoveAssetFromFavoriteAsync(asset.AssetID);
                    }

                    return true;
                }, new ChangeLog
                {
                    Method = ChangeMethod.Update,
                    Type = EntityType.Favorite,
                    EntityId = asset.UniqueID
                }, newFavouriteState, asset.AssetID == 0);
        }

        public static IApiCall<List<AssetRegistered>> GetRegisteredAssets(int organizationId)
        {
            return CreateApiCall(async () =>
            {
                return Map<List<AssetRegistered>>(await Api.GetRegisteredAssetsAsync(organizationId));
            });
        }

        /// <summary>
        /// The asset object is its own local result, and the flag depends on PlantID, not AssetID:
        /// a new asset with PlantID 5 passes false, one with PlantID 0 passes true.
        /// </summary>
        public static IApiCall<AssetExtendedResponse> AddAsset(AssetExtendedResponse asset, string plantUniqueId)
        {
            return CreateSyncableApiCall(
                async () =>
                {
                    // Two mapping steps, first to AddAssetRequest and then to the DTO, so
                    // AssetApiProfile must define both conversions.
                    AssetAddRequestDTO request = Map<AssetAddRequestDTO>(Map<AddAssetRequest>(asset));

                    return Map<AssetExtendedResponse>(await Api.AddAssetAsync(request));
                },
                new ChangeLog
                {
                    Method = ChangeMethod.Add,
                    Type = EntityType.Asset,
                    EntityId = asset.UniqueID,
                    Parameter = plantUniqueId
                }, asset, asset.PlantID == 0);
        }

        /// <summary>
        /// The local result is built by GenerateMockAssetResponse before the call is created. The
        /// flag is true if either id is 0, e.g. AssetID 12 with PlantID 0 gives true.
        /// </summary>
        public static IApiCall<AssetExtendedResponse> EditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest)
        {
            return CreateSyncableApiCall(
                async () =>
                {
                    AssetEditRequestDTO request = Map<AssetEditRequestDTO>(editRequest);

                    return Map<AssetExtendedResponse>(await Api.EditAssetAsync(asset.AssetID, request));
                },
                new ChangeLog
                {
                    Method = ChangeMethod.Update,
                    Type = EntityType.Asset,
                    EntityId = asset.UniqueID,
                    Parameter = editRequest.PlantUniqueID
                }, GenerateMockAssetResponse(asset, editRequest),
                asset.AssetID == 0 || editRequest.PlantID == 0);
        }

        /// <summary>
        /// assetId and assetUniqueId describe the same asset: the numeric id goes to the service
        /// route and the unique id to the ChangeLog.
        /// </summary>
        public static IApiCall<AssetPictureResponse> AddPicture(int assetId, string assetUniqueId, AssetPictureRequest picture)
        {
            return CreateSyncableApiCall(
                async () =>
                {
                    AssetPictureRequestDTO request = Map<AssetPictureRequestDTO>(picture);

                    return Map<AssetPictureResponse>(await Api.AddPictureAsync(assetId, request));
                },
                new ChangeLog
                {
                    Method = ChangeMethod.Add,
                    Type = EntityType.Picture,
                    EntityId = picture.UniqueId,
                    Parameter = assetUniqueId
                }, new AssetPictureResponse
                {
                    UniqueId = picture.UniqueId,
                    PictureType = picture.PictureType,
                    Timestamp = System.DateTime.UtcNow
                }, assetId == 0);
        }

        public static IApiCall<bool> DeletePicture(int assetId, string assetUniqueId, AssetPictureRequest picture)
        {
            return CreateSyncableApiCall(
                async () =>
                {
                    // The app enum is mapped to the DTO enum through the profile, so each app
                    // picture type needs a mapping entry.
                    DRAVEVIO.DataTransferObjects.Enumerations.AssetPictureType type = Map<DRAVEVIO.DataTransferObjects.Enumerations.AssetPictureType>(picture.PictureType);

                    await Api.DeletePictureAsync(assetId, picture.UniqueId, type);
                    return true;
                },
                new ChangeLog
                {
                    Method = ChangeMethod.Delete,
                    Type = EntityType.Picture,
                    EntityId = picture.UniqueId,
                    Parameter = assetUniqueId
                }, true, assetId == 0);
        }

        /// <summary>
        /// Plain CreateApiCall: unlike the edit operations, transfers pass no ChangeLog or local
        /// result.
        /// </summary>
        public static IApiCall<bool> TransferAssetToUser(int assetId, AssetTransferToUserRequest user)
        {
            return CreateApiCall(
                async () =>
                {
                    AssetToUserRequestDTO request = Map<AssetToUserRequestDTO>(user);

                    await Api.TransferAssetToUser(assetId, request);
                    return true;
                });
        }

        /// <summary>
        /// The integer passed to the service is named groupId here, while the target group details
        /// travel in the mapped request.
        /// </summary>
        public static IApiCall<bool> TransferAssetToGroup(int groupId, AssetTransferToGroupRequest group)
        {
            return CreateApiCall(
                async () =>
                {
                    AssetToGroupRequestDTO request = Map<AssetToGroupRequestDTO>(group);

                    await Api.TransferAssetToGroup(groupId, request);
                    return true;
                });
        }

        /// <summary>
        /// Despite the Async suffix, this returns an IApiCall like the other methods; the awaited
        /// work is inside the lambda.
        /// </summary>
        public static IApiCall<AssetLabelResponse> AddLabelAsync(int assetId, AssetLabelAddRequest label)
        {
            return CreateApiCall(
                async () =>
                {
                    AssetLabelAddRequestDTO request = Map<AssetLabelAddRequestDTO>(label);

                    return Map<AssetLabelResponse>(await Api.AddLabelAsync(assetId, request));
                });
        }

        public static IApiCall<AssetExtendedResponse> GetAsset(int assetId)
        {
            return CreateApiCall(
                async () =>
                {
                    return Map<AssetExtendedResponse>(await Api.GetAssetAsync(assetId));
                });
        }

        /// <summary>
        /// Lookups by serial number rather than by asset id; the reply is mapped into generic
        /// key/value pairs.
        /// </summary>
        public static IApiCall<List<KeyValueResponse>> GetAssetProductInfo(string serialNumber)
        {
            return CreateApiCall(
                async () =>
                {
                    return Map<List<KeyValueResponse>>(await Api.GetAssetProductInfoAsync(serialNumber));
                });
        }

        public static IApiCall<List<SparePartResponse>> GetAssetSparePartsInfo(string serialNumber)
        {
            return CreateApiCall(
                async () =>
                {
                    return Map<List<SparePartResponse>>(await Api.GetAssetSparePartsInfoAsync(serialNumber));
                });
        }

        /// <summary>
        /// Reads the bytes straight from the blob URL through the shared accessor instance; no
        /// mapping step is involved.
        /// </summary>
        public static IApiCall<byte[]> DownloadPicture(string blobUrl)
        {
            return CreateApiCall(async () =>
            {
                return await AzureBlobAccessor.Instance.GetFileAsync(blobUrl);
            });
        }

        /// <summary>
        /// The service replies with the whole updated asset, which is mapped to
        /// AssetExtendedResponse.
        /// </summary>
        public static IApiCall<AssetExtendedResponse> ReplaceSensor(int assetId, SensorReplaceRequest request)
        {
            return CreateApiCall(async () =>
            {
                SensorReplaceRequestDTO requestDto = Map<SensorReplaceRequestDTO>(request);

                return Map<AssetExtendedResponse>(await Api.ReplaceSensorAsync(assetId, requestDto));
            });
        }

        public static IApiCall<BearingDataResponse> GetBearingData(string bearingPartNumber)
        {
            return CreateApiCall(async () =>
            {                
                return Map<BearingDataResponse>(await Api.GetBearingDataAsync(bearingPartNumber));
            });
        }

        /// <summary>
        /// Supplies the AutoMapper Profile used by this API's Map and DtoMapper conversions.
        /// </summary>
        protected override Profile ProvideMapProfile()
        {
            return new AssetApiProfile();
        }

        /// <summary>
        /// Builds the expected post-edit asset by mapping the current asset and then applying the
        /// edit request to that result.
        /// </summary>
        private static AssetExtendedResponse GenerateMockAssetResponse(AssetExtendedResponse asset, EditAssetRequest editAsset)
        {
            AssetExtendedResponse mockResponse = Map<AssetExtendedResponse>(asset);

            // The two-argument form writes editAsset's mapped members into the existing
            // mockResponse, so fields the edit does not map keep the asset's values.
            DtoMapper.Map(editAsset, mockResponse);

            return mockResponse;
        }

        /// <summary>
        /// No request body or mapping; only the asset id is sent, and success yields true.
        /// </summary>
        public static IApiCall<bool> TakeResponsibility(int assetId)
        {
            return CreateApiCall(
                async () =>
                {
                    await Api.TakeResponsibilityAsync(assetId);
                    return true;
                });
        }
    }
}
