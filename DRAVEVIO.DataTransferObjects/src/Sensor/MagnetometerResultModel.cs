namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// Magnetometer model holding result data
    /// </summary>
    public class MagnetometerResultModel
    {
        /// <summary>
        /// Result for magnetometer X-axis
        /// </summary>
        public bool axisX { get; set; }

        /// <summary>
        /// Result for magnetometer Y-axis
        /// </summary>
        public bool axisY { get; set; }

        /// <summary>
        /// Result for magnetometer Z-axis
        /// </summary>
        public bool axisZ { get; set; }
    }
}
