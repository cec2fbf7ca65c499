/*
 * Abstract base with the plant fields shared by the edit, add and response types: name, pin,
 * industry type, address parts, coordinates and site identifier.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Plant
{
    public abstract class PlantBaseDTO : BaseDTO
    {
        [Required, MaxLength(50)]
        public string plantName { get; set; }
        public string pinNumber { get; set; }
        public int? industryTypeID { get; set; }
        public string country { get; set; }
        public string city { get; set; }
        public string address { get; set; }
        /// <summary>
        /// Coordinates are strings here, while the power-train site DTOs use nullable decimals.
        /// </summary>
        public string locationLatitude { get; set; }
        public string locationLongitude { get; set; }
        public string siteIdentifier { get; set; }
    }
}
