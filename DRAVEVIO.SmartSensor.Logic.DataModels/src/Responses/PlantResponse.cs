/*
 * Describes a plant's identity, organization, industry and location, and a subclass adds the
 * plant's health status.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class PlantResponse
	{
	    public int PlantID { get; set; }

        public string PlantName { get; set; }

        public int OrganizationID { get; set; }

        public int? IndustryTypeID { get; set; }

        public string IndustryTypeName { get; set; }

        public string Country { get; set; }

        public string City { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// Latitude and longitude are strings, so they need parsing before any numeric use.
        /// </summary>
        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        public string UniqueID { get; set; }
        public string PinNumber { get; set; }
        public string SiteIdentifier { get; set; }
    }

    /// <summary>
    /// Carries a plant together with its asset health status.
    /// </summary>
    public class PlantWithHealthResponse : PlantResponse
    {
        public AssetHealthStatus HealthStatus { get; set; }
    }
}
