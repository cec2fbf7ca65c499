namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// Acclerometer model holding results for positive and negative deflection
    /// </summary>
    public class AccelerometerResultModel
    {
        /// <summary>
        /// Accelerometer positive deflection reading
        /// </summary>
        public AccelerometerDeflectionModel positiveDeflection { get; set; }

        /// <summary>
        /// Accelerometer negative deflection reading
        /// </summary>
        public AccelerometerDeflectionModel negativeDeflection { get; set; }
    }
}
