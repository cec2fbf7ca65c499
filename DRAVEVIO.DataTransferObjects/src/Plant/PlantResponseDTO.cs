/*
 * Plant response that adds the numeric ID, the organization, the industry type name and the unique
 * ID.
 */
using DRAVEVIO.DataTransferObjects.User;

namespace DRAVEVIO.DataTransferObjects.Plant
{
    public class PlantResponseDTO : PlantBaseDTO
    {
        public int plantID { get; set; }
        public UserOrganizationResponseDTO organization { get; set; }
        public string industryTypeName { get; set; }
        public string uniqueID { get; set; }
    }
}
