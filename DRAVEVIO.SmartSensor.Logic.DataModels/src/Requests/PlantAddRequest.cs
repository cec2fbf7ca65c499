/*
 * Request body for creating a plant: its name, pin number, address parts, location, identifiers
 * and owning organization.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class PlantAddRequest
    {
        public string PlantName { get; set; }

        public string PinNumber { get; set; }

        /// <summary>
        /// Nullable, so the industry type may be left unset.
        /// </summary>
        public int? IndustryTypeID { get; set; }

        public string Country { get; set; }

        public string City { get; set; }

        public string Address { get; set; }

        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        public string UniqueID { get; set; }

        public int OrganizationID { get; set; }

        public string SiteIdentifier { get; set; }
    }
}
