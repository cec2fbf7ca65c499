#region Using Directives

using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using AutoMapper;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters
{
    /// <summary>
    /// Converts a plant response back into an add request, copying only the fields the add request
    /// carries; PlantID and other response-only fields are dropped.
    /// </summary>
    internal class PlantAddRequestConverter : ITypeConverter<PlantResponse, PlantAddRequest>
    {
        #region Class Methods

        public PlantAddRequest Convert(PlantResponse source, PlantAddRequest destination, ResolutionContext context)
        {
            // A fresh request is built each time; any destination passed in by AutoMapper is
            // ignored.
            return new PlantAddRequest
            {
                UniqueID = source.UniqueID,
                OrganizationID = source.OrganizationID,
                PlantName = source.PlantName,
                IndustryTypeID = source.IndustryTypeID,
                Country = source.Country,
                City = source.City,
                Address = source.Address,
                PinNumber = source.PinNumber,
                LocationLatitude = source.LocationLatitude,
                LocationLongitude = source.LocationLongitude,
                SiteIdentifier = source.SiteIdentifier
            };
        }

        #endregion
    }
}
