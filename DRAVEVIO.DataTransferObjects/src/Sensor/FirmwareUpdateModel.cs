namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// Firmware update information
    /// </summary>
    public class FirmwareUpdateModel
    {
        /// <summary>
        /// Number of firmware upadtes successfully applied
        /// </summary>
        public uint? successfulUpdates { get; set; }

        /// <summary>
        /// Number of firmware upadtes started
        /// </summary>
        public uint? startedUpdates { get; set; }
    }
}
