namespace DRAVEVIO.DataTransferObjects.Firmware
{
    /// <summary>
    /// The fields a firmware is validated by before it is added.
    /// </summary>
    public class FirmwareValidateRequestDTO : FirmwareBaseRequestDTO
    {
    }
}
