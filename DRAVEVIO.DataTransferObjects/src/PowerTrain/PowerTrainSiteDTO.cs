/*
 * Site details attached to a power train: a site ID marked Required, plant ID, identifier, name
 * and nullable decimal coordinates. Unlike in AvailableSiteDTO, plantId here is non-nullable and
 * reads 0 when unset.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class PowerTrainSiteDTO
    {
        [Required]
        public int siteId { get; set; }
        public int plantId { get; set; }
        public string siteIdentifier { get; set; }
        public string siteName { get; set; }
        public decimal? latitude { get; set; }
        public decimal? longitude { get; set; }
    }
}
