// Stand-in for the cloud service the app talks to (see the README): asset groups and assets with
// their properties, labels, pictures, favourites, responsible user and sensor, and the product,
// spare part and bearing data looked up by number. An unknown asset, plant, group or user is a bad
// request (400): 404 would tell the app to update itself, 409 that a sensor is unknown.
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Sensor;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;

namespace CloudService
{
    public static class AssetRoutes
    {
        public static void Map(IEndpointRouteBuilder signedIn)
        {
            signedIn.MapGet("/AssetGroups", (int organizationId, CloudState state) =>
            {
                lock (state)
                {
                    return state.AssetGroups.Where(g => g.OrganizationID == organizationId).Select(g => new AssetGroupWithCountResponseDTO
                    {
                        assetGroupID = g.AssetGroupID,
                        assetGroupName = g.AssetGroupName,
                        assetCount = state.Assets.Count(a => a.AssetGroupID == g.AssetGroupID),
                        assetGroupParentID = g.AssetGroupParentID,
                        assetGroupParentName = state.AssetGroups.FirstOrDefault(p => p.AssetGroupID == g.AssetGroupParentID)?.AssetGroupName,
                        organization = state.GetOrganization(g.OrganizationID)
                    }).ToList();
                }
            });

            // No organization means the user's own.
            signedIn.MapGet("/Assets", (int? organizationId, HttpContext context, CloudState state) => ListAssets(organizationId, context, state));

            signedIn.MapGet("/Assets/List", (int? organizationId, HttpContext context, CloudState state) =>
                ListAssets(organizationId, context, state).Cast<AssetResponseDTO>().ToList());

            // The asset joins the plant's organization and the sensor is commissioned to it. An
            // asset added before (the same unique id, sent again by the app's sync) comes back as
            // it is.
            signedIn.MapPost("/Assets", (AssetAddRequestDTO request, HttpContext context, CloudState state) =>
            {
                var user = SecurityRoutes.CurrentUser(context);
                lock (state)
                {
                    var asset = state.Assets.FirstOrDefault(a => a.UniqueID == request.uniqueID);
                    if (asset == null)
                    {
                        var plant = state.Plants.FirstOrDefault(p => p.PlantID == request.plantID);
                        var sensor = state.FindSensor(request.sensorIdentifier, request.sensorTypeID);
                        if (plant == null || !state.PackageDrop.assetTypes.Any(t => t.assetTypeID == request.assetTypeID))
                        {
                            return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such plant or asset type.");
                        }
                        if (sensor == null)
                        {
                            return NoSuchSensor();
                        }
                        if (sensor.AssetID != null)
                        {
                            return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "The sensor is already assigned to an asset.");
                        }
                        asset = new Asset
                        {
                            AssetID = CloudState.NextId(state.Assets.Select(a => a.AssetID).Concat(state.DeletedAssets.Select(d => d.Asset.AssetID))),
                            UniqueID = request.uniqueID,
                            AssetTypeID = request.assetTypeID,
                            ConfigurationProfileID = request.configurationProfileID,
                            PlantID = plant.PlantID,
                            OrganizationID = plant.OrganizationID,
                            CreatedOn = request.createdOn == default ? DateTime.UtcNow : request.createdOn,
                            Properties = request.assetProperties?.ToList() ?? new List<AssetPropertyValueRequestDTO>()
                        };
                        SetValues(asset, request);
                        SetFavourite(asset, user, request.isFavourite);
                        state.Assets.Add(asset);
                        sensor.AssetID = asset.AssetID;
                        sensor.CommissioningDate = DateTime.UtcNow;
                        sensor.FirmwareVersion = request.firmWareVersion ?? sensor.FirmwareVersion;
                    }
                    return Results.Ok(asset.ToResponse(state, user));
                }
            });

            signedIn.MapGet("/Assets/{assetId}", (int assetId, HttpContext context, CloudState state) =>
                WithAsset(state, assetId, asset => Results.Ok(asset.ToResponse(state, SecurityRoutes.CurrentUser(context)))));

            // A property the request leaves out keeps its value; no plant keeps the plant.
            signedIn.MapPut("/Assets/{assetID}", (int assetID, AssetEditRequestDTO request, HttpContext context, CloudState state) =>
                WithAsset(state, assetID, asset =>
                {
                    var user = SecurityRoutes.CurrentUser(context);
                    if (request.plantID.HasValue && !state.Plants.Any(p => p.PlantID == request.plantID))
                    {
                        return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such plant.");
                    }
                    asset.PlantID = request.plantID ?? asset.PlantID;
                    SetValues(asset, request);
                    foreach (var property in request.assetProperties ?? new List<AssetPropertyValueRequestDTO>())
                    {
                        asset.Properties.RemoveAll(p => p.assetPropertyType == property.assetPropertyType);
                        asset.Properties.Add(property);
                    }
                    SetFavourite(asset, user, request.isFavourite);
                    var sensor = state.Sensors.FirstOrDefault(s => s.AssetID == asset.AssetID);
                    if (sensor != null && request.firmWareVersion != null)
                    {
                        sensor.FirmwareVersion = request.firmWareVersion;
                    }
                    return Results.Ok(asset.ToResponse(state, user));
                }));

            signedIn.MapPost("/Assets/{assetID}/Favorite", (int assetID, HttpContext context, CloudState state) =>
                WithAsset(state, assetID, asset => SetFavourite(asset, SecurityRoutes.CurrentUser(context), true)));

            signedIn.MapDelete("/Assets/{assetID}/Favorite", (int assetID, HttpContext context, CloudState state) =>
                WithAsset(state, assetID, asset => SetFavourite(asset, SecurityRoutes.CurrentUser(context), false)));

            // The asset is kept with the reason it was deleted for; its sensor is free again.
            signedIn.MapDelete("/Assets/{assetID}", (int assetID, [FromBody] AssetDeleteRequestDTO request, CloudState state) =>
                WithAsset(state, assetID, asset =>
                {
                    state.Assets.Remove(asset);
                    state.DeletedAssets.Add((asset, request));
                    state.Sensors.FirstOrDefault(s => s.AssetID == asset.AssetID)?.Decommission();
                    return Results.Ok();
                }));

            // The user becomes responsible for the asset; one of another organization takes it
            // there, out of its plant and group.
            signedIn.MapPut("/Assets/{assetId}/TransferToUser", (int assetId, AssetToUserRequestDTO request, CloudState state) =>
                WithAsset(state, assetId, asset =>
                {
                    var user = state.Users.FirstOrDefault(u => string.Equals(u.UserName, request.userName, StringComparison.OrdinalIgnoreCase));
                    if (user == null)
                    {
                        return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such user.");
                    }
                    if (user.OrganizationID != asset.OrganizationID)
                    {
                        asset.OrganizationID = user.OrganizationID;
                        asset.PlantID = null;
                        asset.AssetGroupID = null;
                    }
                    asset.AssetResponsibleID = user.UserID;
                    return Results.Ok();
                }));

            signedIn.MapPut("/Assets/{assetId}/TransferToGroup", (int assetId, AssetToGroupRequestDTO request, CloudState state) =>
                WithAsset(state, assetId, asset =>
                {
                    if (!state.AssetGroups.Any(g => g.AssetGroupID == request.assetGroupID && g.OrganizationID == asset.OrganizationID))
                    {
                        return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such asset group in the asset's organization.");
                    }
                    asset.AssetGroupID = request.assetGroupID;
                    return Results.Ok();
                }));

            signedIn.MapPost("/Assets/{assetId}/Labels", (int assetId, AssetLabelAddRequestDTO request, CloudState state) =>
                WithAsset(state, assetId, asset =>
                {
                    if (string.IsNullOrWhiteSpace(request.labelValue))
                    {
                        return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "The label is empty.");
                    }
                    var label = new AssetLabelResponseDTO
                    {
                        labelID = CloudState.NextId(state.Assets.SelectMany(a => a.Labels).Select(l => l.labelID)),
                        labelValue = request.labelValue,
                        labelAssignedOn = DateTime.UtcNow
                    };
                    asset.Labels.Add(label);
                    return Results.Ok(label);
                }));

            signedIn.MapPut("/Assets/{assetID}/Responsibility", (int assetID, HttpContext context, CloudState state) =>
                WithAsset(state, assetID, asset =>
                {
                    asset.AssetResponsibleID = SecurityRoutes.CurrentUser(context).UserID;
                    return Results.Ok();
                }));

            // The new sensor is commissioned to the asset, the old one freed; with
            // updateSubscription the old sensor's subscription moves to the new one.
            signedIn.MapPut("/Assets/{assetId}/Sensor", (int assetId, SensorReplaceRequestDTO request, HttpContext context, CloudState state) =>
                WithAsset(state, assetId, asset =>
                {
                    var sensor = state.FindSensor(request.sensorIdentifier, request.sensorTypeID);
                    if (sensor == null)
                    {
                        return NoSuchSensor();
                    }
                    if (sensor.AssetID != null && sensor.AssetID != asset.AssetID)
                    {
                        return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "The sensor is already assigned to an asset.");
                    }
                    var old = state.Sensors.FirstOrDefault(s => s.AssetID == asset.AssetID);
                    if (old != null && old != sensor)
                    {
                        old.Decommission();
                        if (request.updateSubscription)
                        {
                            (sensor.Subscription, old.Subscription) = (old.Subscription, null);
                        }
                    }
                    sensor.AssetID = asset.AssetID;
                    sensor.CommissioningDate = DateTime.UtcNow;
                    sensor.FirmwareVersion = request.firmwareVersion ?? sensor.FirmwareVersion;
                    asset.ConfigurationProfileID = request.configurationProfileID ?? asset.ConfigurationProfileID;
                    asset.LastUpdatedOn = DateTime.UtcNow;
                    return Results.Ok(asset.ToResponse(state, SecurityRoutes.CurrentUser(context)));
                }));

            // The stand-in doesn't scale pictures: every size is the picture as uploaded.
            signedIn.MapPost("/Assets/{assetId}/Pictures", async (int assetId, AssetPictureRequestDTO request, CloudState state, PictureStorage storage) =>
            {
                lock (state)
                {
                    if (state.FindAsset(assetId) == null)
                    {
                        return NoSuchAsset();
                    }
                }
                var path = await storage.SaveAsync($"{assetId}/{request.uniqueID}", Convert.FromBase64String(request.fileContent ?? ""));
                var picture = new AssetPictureResponseDTO
                {
                    uniqueID = request.uniqueID,
                    pictureType = request.pictureType,
                    timestamp = DateTime.UtcNow,
                    picturePath = Enum.GetValues<PictureSize>().Select(size => new AssetPicturePathResponseDTO { size = size, path = path }).ToList()
                };
                return WithAsset(state, assetId, asset =>
                {
                    asset.Pictures.RemoveAll(p => p.uniqueID == picture.uniqueID);
                    asset.Pictures.Add(picture);
                    return Results.Ok(picture);
                });
            });

            signedIn.MapDelete("/Assets/{assetId}/Pictures/{uniqueID}", async (int assetId, string uniqueID, AssetPictureType type, CloudState state, PictureStorage storage) =>
            {
                lock (state)
                {
                    var asset = state.FindAsset(assetId);
                    if (asset == null)
                    {
                        return NoSuchAsset();
                    }
                    asset.Pictures.RemoveAll(p => p.uniqueID == uniqueID && p.pictureType == type);
                }
                await storage.DeleteAsync($"{assetId}/{uniqueID}");
                return Results.Ok();
            });

            // An unknown serial number has no product information and no spare parts.
            signedIn.MapGet("/Assets/ProductInfo", (string serialNumber, CloudState state) =>
                FindProduct(state, serialNumber)?.ProductInfo ?? new List<KeyValueResponseDTO>());

            signedIn.MapGet("/Assets/SpareParts", (string serialNumber, CloudState state) =>
                FindProduct(state, serialNumber)?.SpareParts ?? new List<SparePartItemDTO>());

            signedIn.MapGet("/Assets/BearingData", (string bearingPartNumber, CloudState state) =>
                state.Bearings.TryGetValue(bearingPartNumber ?? "", out var bearing)
                    ? Results.Ok(bearing)
                    : SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such bearing."));
        }

        public static Product FindProduct(CloudState state, string serialNumber)
        {
            return state.Products.FirstOrDefault(p => string.Equals(p.SerialNumber, serialNumber, StringComparison.OrdinalIgnoreCase));
        }

        public static IResult NoSuchSensor()
        {
            return SecurityRoutes.Error(StatusCodes.Status409Conflict, "There is no such sensor.");
        }

        private static IResult NoSuchAsset()
        {
            return SecurityRoutes.Error(StatusCodes.Status400BadRequest, "There is no such asset.");
        }

        private static List<AssetExtendedResponseDTO> ListAssets(int? organizationId, HttpContext context, CloudState state)
        {
            var user = SecurityRoutes.CurrentUser(context);
            lock (state)
            {
                return state.Assets.Where(a => a.OrganizationID == (organizationId ?? user.OrganizationID)).Select(a => a.ToResponse(state, user)).ToList();
            }
        }

        /// <summary>
        /// Runs the change on the asset under the state's lock; an unknown asset is a bad request.
        /// </summary>
        private static IResult WithAsset(CloudState state, int assetID, Func<Asset, IResult> change)
        {
            lock (state)
            {
                var asset = state.FindAsset(assetID);
                return asset == null ? NoSuchAsset() : change(asset);
            }
        }

        private static void SetValues(Asset asset, AssetBaseRequestDTO request)
        {
            asset.AssetName = request.assetName;
            asset.SerialNumber = request.serialNumber;
            asset.Description = request.description;
            asset.LocationLatitude = request.locationLatitude;
            asset.LocationLongitude = request.locationLongitude;
            asset.LastUpdatedOn = DateTime.UtcNow;
        }

        private static IResult SetFavourite(Asset asset, User user, bool favourite)
        {
            asset.FavouriteOf.Remove(user.UserID);
            if (favourite)
            {
                asset.FavouriteOf.Add(user.UserID);
            }
            return Results.Ok();
        }
    }
}
