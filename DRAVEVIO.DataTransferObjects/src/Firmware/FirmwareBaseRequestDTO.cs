/*
 * Abstract base that holds the change-log text shared by the firmware request and response types.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public abstract class FirmwareBaseRequestDTO : BaseDTO
    {
        public string firmwareChangeLog { get; set; }
    }
}
