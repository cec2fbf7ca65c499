namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System.Collections.Generic;

    /// <summary>
    /// Microphone model holding result after self test
    /// </summary>
    public class MicrophoneResultModel
    {
        /// <summary>
        /// Root mean squared value of the collected data
        /// </summary>
        public float rms { get; set; }

        /// <summary>
        /// Mean value of the data
        /// </summary>
        public float mean { get; set; }

        /// <summary>
        /// Maximum value of the data
        /// </summary>
        public int max { get; set; }

        /// <summary>
        /// Minimum value of the data
        /// </summary>
        public int min { get; set; }

        /// <summary>
        /// List of Microphone Signal to Noise Values
        /// </summary>
        public IList<float> snrs { get; set; }
    }
}
