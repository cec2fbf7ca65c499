/*
 * Request form of the measurement type settings, identical to its abstract base.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareMeasurementTypeRequestDTO : FirmwareMeasurementTypeBaseDTO
    {
    }
}
