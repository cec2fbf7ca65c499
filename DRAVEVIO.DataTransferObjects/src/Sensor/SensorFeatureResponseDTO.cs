namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// response dto for sensor feature
    /// </summary>
    public class SensorFeatureResponseDTO : BaseDTO
    {
        /// <summary>
        /// data base key of sensor feature
        /// </summary>
        public string featureTypeKey { get; set; }

        /// <summary>
        /// data base name of sensor feature
        /// </summary>
        public string featureTypeName { get; set; }

        /// <summary>
        /// data type of sensor feature (int, float, string)
        /// </summary>
        public string featureDataType { get; set; }

        /// <summary>
        /// sequence of sensor feature
        /// </summary>
        public int featureKeySequenceNo { get; set; }
    }
}
