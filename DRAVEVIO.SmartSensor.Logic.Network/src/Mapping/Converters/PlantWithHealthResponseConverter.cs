/*
 * Builds a PlantWithHealthResponse from the plant-with-health DTO by copying fields one to one,
 * from camelCase DTO members to PascalCase ones. Two values are not plain copies: the organization
 * ID comes from a nested organization object, and the health status comes from a nested health
 * code converted through DtoMapper.
 */
#region Using Directives

using AutoMapper;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters
{
    internal class PlantWithHealthResponseConverter : ITypeConverter<DataTransferObjects.Plant.PlantWithHealthResponseDTO, DataModels.Responses.PlantWithHealthResponse>
    {
        #region Class Methods

        public DataModels.Responses.PlantWithHealthResponse Convert(DataTransferObjects.Plant.PlantWithHealthResponseDTO source, DataModels.Responses.PlantWithHealthResponse destination, ResolutionContext context)
        {
            // Both source.organization and source.healthStatus are dereferenced, so they must be
            // present; a null organizationID becomes 0, e.g. an organization object with no ID
            // yields OrganizationID 0.
            return new DataModels.Responses.PlantWithHealthResponse
            {
                UniqueID = source.uniqueID,
                OrganizationID = source.organization.organizationID ?? 0,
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
                HealthStatus = DtoMapper.Map<DataModels.Enums.AssetHealthStatus>(source.healthStatus.healthCode),
                SiteIdentifier = source.siteIdentifier
            };
        }

        #endregion
    }
}
