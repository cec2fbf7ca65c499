/*
 * A site entry with a string identifier, an optional plant ID, a name and nullable decimal
 * coordinates.
 */
namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class AvailableSiteDTO
    {
        public string siteIdentifier { get; set; }
        public int? plantID { get; set; }
        public string siteName { get; set; }
        public decimal? latitude { get; set; }
        public decimal? longitude { get; set; }
    }
}
