namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// request dto for sensor property value
    /// </summary>
    public class SensorPropertyValueRequestDTO : BaseDTO
    {
        /// <summary>
        /// data base key of sensor property
        /// </summary>
        public string propertyKey { get; set; }

        /// <summary>
        /// value of information with different actual data format
        /// </summary>
        public object propertyValue { get; set; }
    }
}
