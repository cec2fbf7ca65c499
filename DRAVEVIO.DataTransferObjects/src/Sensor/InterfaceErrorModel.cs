namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// Interface error with sensor components
    /// </summary>
    public class InterfaceErrorModel
    {
        /// <summary>
        /// Sensor microphone error
        /// </summary>
        public bool MIC { get; set; }

        /// <summary>
        /// Sensor SI7055 temperature sensor error
        /// </summary>
        public bool SI7055_TEMP { get; set; }

        /// <summary>
        /// Sensor BMC temperature sensor error
        /// </summary>
        public bool BMC_TEMP { get; set; }

        /// <summary>
        /// Sensor accelerometer error
        /// </summary>
        public bool ACC { get; set; }

        /// <summary>
        /// Sensor magnetometer error
        /// </summary>
        public bool MAG { get; set; }
    }
}
