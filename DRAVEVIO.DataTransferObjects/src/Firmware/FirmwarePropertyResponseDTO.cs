/*
 * Response form of a firmware property that carries only the inherited type.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwarePropertyResponseDTO : FirmwarePropertyBaseDTO
    {
    }
}
