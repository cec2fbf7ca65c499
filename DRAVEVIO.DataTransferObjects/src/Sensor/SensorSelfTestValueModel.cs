namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System.Collections.Generic;

    /// <summary>
    /// Sensor self test model
    /// </summary>
    public class SensorSelfTestValueModel
    {
        /// <summary>
        /// Interface errors
        /// </summary>
        public InterfaceErrorModel interfaceError { get; set; }

        /// <summary>
        /// Magnetometer data
        /// </summary>
        public MagnetometerResultModel magnetometerResult { get; set; }

        /// <summary>
        /// Accelerometer data
        /// </summary>
        public AccelerometerResultModel accelerometerResult { get; set; }

        /// <summary>
        /// Microphone data
        /// </summary>
        public MicrophoneResultModel microphoneResult { get; set; }

        /// <summary>
        /// SI7055 data
        /// </summary>
        public float SI7055Temperature { get; set; }

        /// <summary>
        /// BMC150 data
        /// </summary>
        public float BMC150Temperature { get; set; }

        /// <summary>
        /// Raw Microphone data list
        /// </summary>
        public IList<int> rawMicrophoneData { get; set; }
    }
}
