namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The FirmwareUpdateResponseDTO class defines the data transfer object with firmware update properties back to the caller View.
    /// </summary>
    public class FirmwareUpdateResponseDTO : BaseDTO
    {
        /// <summary>
        /// Represents firmware available or not
        /// </summary>
        public bool updateAvailable { get; set; }

        /// <summary>
        /// Represents firmware ID
        /// </summary>
        public int updateFirmwareID { get; set; }

        /// <summary>
        /// Represents firmware version
        /// </summary>
        public string updateFirmwareVersion { get; set; }
    }
}
