/*
 * Plant edit request that adds nothing to the base fields.
 */
namespace DRAVEVIO.DataTransferObjects.Plant
{
    public class PlantEditRequestDTO : PlantBaseDTO
    {
    }
}
