/*
 * Plant response extended with a health status, given as an enum and a color.
 */
using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.DataTransferObjects.Plant
{
    public class PlantWithHealthResponseDTO: PlantResponseDTO
    {
        public HealthStatusDTO healthStatus { get; set; }
    }
}
