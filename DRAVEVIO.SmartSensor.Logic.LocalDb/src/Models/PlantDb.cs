/*
 * Caches one plant under the caller-supplied string UniqueID, with its numeric PlantID,
 * organization, industry type and location fields. The coordinates are text columns, and
 * IndustryTypeID may be NULL.
 */
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("PlantDb")]
    public class PlantDb
    {
        [PrimaryKey]
        public string UniqueID { get; set; }

        public int PlantID { get; set; }

        public string PlantName { get; set; }

        public int OrganizationID { get; set; }

        public int? IndustryTypeID { get; set; }

        public string IndustryTypeName { get; set; }

        public string Country { get; set; }

        public string City { get; set; }

        public string Address { get; set; }

        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        public string PinNumber { get; set; }

        public string SiteIdentifier { get; set; }
    }
}
