/*
 * Plant creation request: the edit fields plus a required unique ID and organization ID.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Plant
{
    public class PlantAddRequestDTO: PlantEditRequestDTO
    {
        [Required]
        public string uniqueID { get; set; }
        [Required]
        public int organizationID { get; set; }
    }
}
