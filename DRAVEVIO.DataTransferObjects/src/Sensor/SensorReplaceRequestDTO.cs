namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// request dto for sensor replacement
    /// </summary>
    public class SensorReplaceRequestDTO : BaseDTO
    {
        /// <summary>
        /// sensor identifier
        /// </summary>
        public string sensorIdentifier { get; set; }

        /// <summary>
        /// sensor type id
        /// </summary>
        public int sensorTypeID { get; set; }

        /// <summary>
        /// firmware version
        /// </summary>
        public string firmwareVersion { get; set; }

        /// <summary>
        /// whether update the subscription
        /// </summary>
        public bool updateSubscription { get; set; }

        /// <summary>
        /// configuration profile id
        /// </summary>
        public int? configurationProfileID { get; set; }
    }
}
