/*
 * Edit request that adds nothing, so its only field is the inherited change log.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareEditRequestDTO : FirmwareBaseRequestDTO
    {
    }
}
