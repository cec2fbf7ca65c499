namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// response dto for sensor feature
    /// </summary>
    public class SensorFeatureValueResponseDTO : SensorFeatureValueSimpleResponseDTO
    {
        /// <summary>
        /// User id of user who created the value
        /// </summary>
        public int userID { get; set; }

        /// <summary>
        /// name of user who created the value
        /// </summary>
        public string userName { get; set; }
    }
}
