namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// response dto for sensor property value
    /// </summary>
    public class SensorPropertyValueResponseDTO : SensorPropertyResponseDTO
    {
        /// <summary>
        /// value of information with different actual data format
        /// </summary>
        public object propertyValue { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorPropertyValueResponseDTO"/> class.
        /// </summary>
        /// <param name="that">via copy constructor set all parameters from <paramref name="that"/>.</param>
        public SensorPropertyValueResponseDTO(SensorPropertyValueResponseDTO that)
            :base(that)
        {
            // The base constructor has already copied the five property fields, so only the value
            // is set here. The object itself is shared, not cloned, which means changes made to a
            // mutable value show up in both copies.
            this.propertyValue = that.propertyValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorPropertyValueResponseDTO"/> class.
        /// </summary>
        public SensorPropertyValueResponseDTO()
        {
        }
    }
}
