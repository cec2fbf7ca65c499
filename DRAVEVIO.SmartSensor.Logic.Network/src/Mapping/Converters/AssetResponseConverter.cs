/*
 * Converts asset, plant and event-log objects between the web-service transfer shapes and the
 * app's request and response models, as AutoMapper type converters. Each converter builds or fills
 * its target by hand: nullable identifiers fall back to 0, missing sync times become
 * DateTime.MinValue, and integer ids are cast straight to the app's enums. Nested parts such as
 * health status, pictures, sensor details and measurements go back through DtoMapper, so its
 * configuration must be initialized before these converters run. The edit converter works both
 * ways, and in the request-to-response direction it fills the object passed in rather than making
 * a new one.
 */
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters
{
    class AssetResponseConverter : ITypeConverter<AssetResponseDTO, AssetResponse>
    {

        /// <summary>
        /// Builds a flat asset response from the service DTO; a null plantID or organization ID
        /// becomes 0 and a missing lastSyncTimeStamp becomes DateTime.MinValue.
        /// </summary>
        public AssetResponse Convert(AssetResponseDTO source, AssetResponse destination, ResolutionContext context)
        {
            return new AssetResponse
            {
                AssetID = source.assetID,
                AssetName = source.assetName,
                SerialNumber = source.serialNumber,
                Description = source.description,
                AssetType = (DataModels.Enums.AssetTypeId)source.assetType.assetTypeID,
                SensorType = (DataModels.Enums.SensorType)source.sensorTypeID,
                PlantID = source.plantID ?? 0,
                IsFavorite = source.isFavourite,
                CreatedOn = source.createdOn,
                LastUpdatedOn = source.lastUpdatedOn,
                AssetTypeName = source.assetType.assetTypeName,
                OrganizationID = source.organization.organizationID ?? 0,
                LocationLatitude = source.locationLatitude,
                LocationLongitude = source.locationLongitude,
                HealthStatus = DtoMapper.Map<DataModels.Enums.AssetHealthStatus>(source.healthStatus.healthCode),
                LastSyncTimeStamp = source.lastSyncTimeStamp ?? DateTime.MinValue
            };
        }
    }

    /// <summary>
    /// The class which converts the POCO object source object to the EditAssetRequest.
    /// </summary>
    class EditAssetRequestConverter : 
        ITypeConverter<AssetExtendedResponse, EditAssetRequest>,
        ITypeConverter<EditAssetRequest, AssetExtendedResponse>
    {
        /// <summary>
        /// The request is built by its own constructor from the whole response plus its property
        /// list.
        /// </summary>
        public EditAssetRequest Convert(AssetExtendedResponse source, EditAssetRequest destination, ResolutionContext context)
        {
            return new EditAssetRequest(source, source.AssetProperties);
        }

        /// <summary>
        /// Copies the editable fields onto the response passed in as destination and returns that
        /// same instance, so it relies on a destination object being supplied.
        /// </summary>
        public AssetExtendedResponse Convert(EditAssetRequest source, AssetExtendedResponse destination, ResolutionContext context)
        {
            destination.AssetName = source.AssetName;
            destination.SerialNumber = source.SerialNumber;
            destination.Description = source.Description;
            // A null PlantID leaves the destination's plant unchanged instead of clearing it.
            if (source.PlantID.HasValue)
            {
                destination.PlantID = source.PlantID.Value;
            }
            destination.IsFavorite = source.IsFavourite;
            destination.FirmwareVersion = source.FirmWareVersion;
            destination.LocationLatitude = source.LocationLatitude;
            destination.LocationLongitude = source.LocationLongitude;
            destination.LastUpdatedOn = source.UpdatedOn;
            // Only properties already on the destination are updated, each from the first source
            // property with the same AssetPropertyType; source-only properties are not added.
            // Example: destination holds types A and B, source sends A = "5" and C = "x": A
            // becomes "5", B keeps its value, C is dropped.
            var assetProperties = destination.AssetProperties;
            if (assetProperties != null)
            {
                // Update the values of the properties.
                assetProperties.Foreach(p =>
                {
                    var value = source.AssetProperties?.FirstOrDefault(q => q.AssetPropertyType == p.AssetPropertyType)?.AssetPropertyValue?.ToString();
                    // No match, or a null or empty value, keeps the old value, so an edit cannot
                    // blank a property.
                    if (!string.IsNullOrEmpty(value))
                    {
                        p.AssetPropertyValue = value;
                    }
                });
            }
            return destination;
        }
    }

    /// <summary>
    /// The class converts the source POCO object to the AddAssetRequestDTO.
    /// </summary>
    class AddAssetRequestConverter : ITypeConverter<AssetExtendedResponse, AddAssetRequest>
    {
        /// <summary>
        /// Asset type and sensor type both come from SensorTypeKey rather than the response's own
        /// AssetType and SensorType fields.
        /// </summary>
        public AddAssetRequest Convert(AssetExtendedResponse source, AddAssetRequest destination, ResolutionContext context)
        {
            // A null property list stays null in the request instead of becoming an empty list.
            var addRequest = new AddAssetRequest
            {
                UniqueID = source.UniqueID,
                PlantID = source.PlantID,
                AssetTypeID = source.SensorTypeKey.AssetType,
                ConfigurationProfileID = source.ConfigurationProfileID,
                SensorIdentifier = source.DeviceID,
                CreatedOn = source.CreatedOn,
                OrganizationID = source.OrganizationID,
                AssetName = source.AssetName,
                SerialNumber = source.SerialNumber,
                Description = source.Description,
                FirmWareVersion = source.FirmwareVersion,
                LocationLatitude = source.LocationLatitude,
                LocationLongitude = source.LocationLongitude,
                IsFavourite = source.IsFavorite,
                AssetProperties = source.AssetProperties?.Select(n => new AssetPropertyValueRequest
                {
                    AssetPropertyType = n.AssetPropertyType,
                    AssetPropertyValue = n.AssetPropertyValue
                }).ToList()
            };
            // The configuration profile is written to both ConfigurationProfileID and
            // ConfigurationProfileId on the request.
            addRequest.SensorTypeID = source.SensorTypeKey.SensorType;
            addRequest.ConfigurationProfileId = source.ConfigurationProfileID;
            return addRequest;
        }
    }

    public class AssetExtendedResponseConverter : ITypeConverter<AssetExtendedResponseDTO, AssetExtendedResponse>
    {
        public AssetExtendedResponse Convert(AssetExtendedResponseDTO source, AssetExtendedResponse destination, ResolutionContext context)
        {
            // The sensor is mapped first because its Properties, together with the sensor type,
            // feed the authentication id below.
            var sensor = DtoMapper.Map<SensorDetailsResponse>(source.sensor);
            // LastMeasurementTimeStamp is always DateTime.MinValue here, labels keep their order
            // with null or empty values removed, and the battery level is derived from the feature
            // read by GetBatteryPercentage.
            return new AssetExtendedResponse()
            {
                AssetID = source.assetID,
                UniqueID = source.uniqueID,
                DeviceID = source.sensor.sensorIdentifier,
                AssetName = source.assetName,
                SerialNumber = source.serialNumber,
                Description = source.description,
                PlantID = source.plantID ?? 0,
                PlantName = source.plantName,
                AssetGroupID = source.assetGroupID,
                AssetType = (DataModels.Enums.AssetTypeId)source.assetType.assetTypeID,
                SensorType = (DataModels.Enums.SensorType)source.sensorTypeID,
                AssetTypeName = source.assetType.assetTypeName,
                IsGroup = source.isGroup,
                IsFavorite = source.isFavourite,
                FirmwareUpdate = DtoMapper.Map<FirmwareUpdateResponse>(source.firmwareUpdate),
                AssetPictures = DtoMapper.Map<List<AssetPictureResponse>>(source.assetPictures),
                BatteryLevel = SensorUtils.GetBatteryLevelFrom(GetBatteryPercentage(source)),
                HealthStatus = DtoMapper.Map<DataModels.Enums.AssetHealthStatus>(source.healthStatus.healthCode),
                Labels = source.labels.Select(label => label.labelValue).Where(label => !string.IsNullOrEmpty(label)).ToList(),
                LastSyncTimeStamp = source.lastSyncTimeStamp ?? DateTime.MinValue,
                LastMeasurementTimeStamp = DateTime.MinValue,
                AssetProperties = DtoMapper.Map<List<AssetPropertyResponse>>(source.assetProperties),
                Measurements = DtoMapper.Map<List<AssetMeasurementResponse>>(source.measurements),
                Sensor = sensor,
                FirmwareVersion = source.sensor.firmwareVersion,
                LocationLatitude = source.locationLatitude,
                LocationLongitude = source.locationLongitude,
                CreatedOn = source.createdOn,
                LastUpdatedOn = source.lastUpdatedOn,
                OrganizationID = source.organization.organizationID ?? 0,
                AuthenticationID = SensorUtils.GetAuthenticationId((DataModels.Enums.SensorType)source.sensorTypeID, sensor.Properties),
                ConfigurationProfileID = source.configurationProfileID,
                AssetResponsibleID = source.assetResponsibleID ?? 0,
                AssetResponsibleName = source.assetResponsibleName
            };
        }

        /// <summary>
        /// Takes the first sensor feature whose key equals "BatteryPercentage" (ordinal,
        /// case-sensitive), turns its value into text and hands it to ParseFloat; a null or empty
        /// feature list gives 0. Example: a feature value of 87 is passed on as "87".
        /// </summary>
        private float GetBatteryPercentage(AssetExtendedResponseDTO source)
        {
            if (source.sensor.features != null && source.sensor.features.Any())
            {
                var featureValue = source.sensor.features
                             .FirstOrDefault(p => p.featureKey.Equals("BatteryPercentage"))?
                             .featureValue?.ToString();
                return ParseUtils.ParseFloat(featureValue);
            }
            return 0f;
        }
    }

    public class EventLogResponseConverter : ITypeConverter<EventLogResponse, EventLogAddRequest>
    {
        /// <summary>
        /// Copies an event log response into an add request, turning the event type enum into its
        /// integer value.
        /// </summary>
        public EventLogAddRequest Convert(EventLogResponse source, EventLogAddRequest destination, ResolutionContext context)
        {
            return new EventLogAddRequest()
            {
                AssetID = source.AssetID,
                EventLogDescription = source.EventDescription,
                EventLogSubTypeID = source.EventLogSubtypeID,
                EventTypeID = (int)source.EventTypeID
            };
        }
    }

    internal class PlantResponseConverter : ITypeConverter<PlantResponseDTO, PlantResponse>
    {
        /// <summary>
        /// A null organization yields OrganizationID 0 here instead of failing.
        /// </summary>
        public PlantResponse Convert(PlantResponseDTO source, PlantResponse destination, ResolutionContext context)
        {
            return new PlantResponse
            {
                UniqueID = source.uniqueID,
                OrganizationID = source.organization?.organizationID ?? 0,
                PlantID = source.plantID,
                PlantName = source.plantName,
                IndustryTypeID = source.industryTypeID,
                IndustryTypeName = source.industryTypeName,
                Country = source.country,
                City = source.city,
                Address = source.address,
                PinNumber = source.pinNumber,
                LocationLatitude = source.locationLatitude,
                LocationLongitude = source.locationLongitude,
                SiteIdentifier = source.siteIdentifier
            };
        }
    }
}
