namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// response dto for sensor feature
    /// </summary>
    public class SensorFeatureValueSimpleResponseDTO : SensorFeatureValueRequestDTO
    {
        /// <summary>
        /// whether sensor feature is visible
        /// </summary>
        public bool isVisible { get; set; }

        /// <summary>
        /// name of sensor feature
        /// </summary>
        public string featureName { get; set; }

        /// <summary>
        /// sequence of sensor feature
        /// </summary>
        public int featureKeySequenceNo { get; set; }
    }
}
