namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// response dto for sensor property
    /// </summary>
    public class SensorPropertyResponseDTO : BaseDTO
    {
        /// <summary>
        /// database key of sensor property
        /// </summary>
        public string propertyKey { get; set; }

        /// <summary>
        /// name of sensor property
        /// </summary>
        public string propertyName { get; set; }
        
        /// <summary>
        /// order of property on mobile UI
        /// </summary>
        public int propertyKeySequenceNo { get; set; }

        /// <summary>
        /// data type of sensor property
        /// </summary>
        public string propertyDataType { get; set; }

        /// <summary>
        /// visibility of mobile UI
        /// </summary>
        public bool propertyIsVisible { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorPropertyResponseDTO"/> class.
        /// </summary>
        /// <param name="that">via copy constructor set all parameters from <paramref name="that"/>.</param>
        public SensorPropertyResponseDTO(SensorPropertyResponseDTO that)
        {
            // Copies each field one by one, so a property added to this class stays at its default
            // in copies until it is also assigned here. The reference-typed fields end up shared
            // with the source object, while the int and bool fields are copied by value. Passing
            // null throws a NullReferenceException on this first read.
            this.propertyKey = that.propertyKey;
            this.propertyName = that.propertyName;
            this.propertyKeySequenceNo = that.propertyKeySequenceNo;
            this.propertyDataType = that.propertyDataType;
            this.propertyIsVisible = that.propertyIsVisible;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorPropertyResponseDTO"/> class.
        /// </summary>
        public SensorPropertyResponseDTO()
        {
        }
    }
}
