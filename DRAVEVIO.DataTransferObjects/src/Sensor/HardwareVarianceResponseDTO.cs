namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// Hardware properties model
    /// </summary>
    public class HardwareVarianceResponseDTO : BaseDTO
    {
        /// <summary>
        /// Id
        /// </summary>
        public int hardwareVarianceID { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string hardwareVarianceName { get; set; }
    }
}
