namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// Hardware properties model
    /// </summary>
    public class HardwareRevisionResponseDTO : HardwareVarianceResponseDTO
    {
        /// <summary>
        /// Id
        /// </summary>
        public int hardwareRevisionID { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string hardwareRevisionName { get; set; }
    }
}
