/*
 * Extends a filter value with display names for the value and for its filter type.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDeploymentFilterValueResponseDTO : FirmwareDeploymentFilterValueRequestDTO
    {
        public string filterValueName { get; set; }
        public string filterTypeName { get; set; }
    }
}
