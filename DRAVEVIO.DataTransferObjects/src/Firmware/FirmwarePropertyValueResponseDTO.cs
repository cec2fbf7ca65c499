/*
 * Response type whose property type and dynamic value are both inherited from the request form.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwarePropertyValueResponseDTO : FirmwarePropertyRequestDTO
    {
    }
}
