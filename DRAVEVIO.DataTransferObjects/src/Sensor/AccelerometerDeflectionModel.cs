namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// Acclerometer model holding deflection
    /// </summary>
    public class AccelerometerDeflectionModel
    {
        /// <summary>
        /// Acclerometer X-axis deflection value for self test
        /// </summary>
        public float axisX { get; set; }

        /// <summary>
        /// Acclerometer Y-axis deflection value for self test
        /// </summary>
        public float axisY { get; set; }

        /// <summary>
        /// Acclerometer Z-axis deflection value for self test
        /// </summary>
        public float axisZ { get; set; }
    }
}
