using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>SmartSensor Self Test result.</para>
    /// </summary>
    public class SmartSensorSelfTest
    {
        /// <summary>
        ///     <para>Length in bytes of a self-test result with a processed microphone summary.</para>
        /// </summary>
        public const int ExpectedDataLength = 58;

        /// <summary>
        /// Processed microphone statistics from the self-test. Min and Max are integers, while Rms
        /// and Mean are floats.
        /// </summary>
        public class MicrophoneData
        {
            public float Rms { get; internal set; }

            public float Mean { get; internal set; }

            public int Min { get; internal set; }

            public int Max { get; internal set; }

            /// <summary>
            /// One SNR value per entry. The length is set by the decoder, not fixed here.
            /// </summary>
            public float[] Snrs { get; internal set; }
        }

        /// <summary>
        ///     <para>Gets or sets the microphone error.</para>
        /// </summary>
        public bool MicError { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the accelerometer error.</para>
        /// </summary>
        public bool AccError { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the bmc temperature sensor error.</para>
        /// </summary>
        public bool TempBmcError { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the si temperature sensor error.</para>
        /// </summary>
        public bool TempSiError { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the magnetometer error.</para>
        /// </summary>
        public bool MagError { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the magnetometer X flag.</para>
        /// </summary>
        public bool MagXFlag { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the magnetometer Y flag.</para>
        /// </summary>
        public bool MagYFlag { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the magnetometer Z flag.</para>
        /// </summary>
        public bool MagZFlag { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the positive deflection.</para>
        /// </summary>
        public short[] AccPositiveDeflection { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the negative deflection.</para>
        /// </summary>
        public short[] AccNegativeDeflection { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the SI temperature.</para>
        /// </summary>
        public float TempSi { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the BMC temperature.</para>
        /// </summary>
        public float TempBmc { get; internal set; }

        /// <summary>
        ///     <para>Gets the microphone raw data.</para>
        /// </summary>
        public int[] MicrophoneRaw { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the microphone processed data.</para>
        /// </summary>
        public MicrophoneData MicrophoneProcessed { get; internal set; }

        /// <summary>
        ///     <para>Gets or sets the checksum.</para>
        /// </summary>
        public ushort Checksum { get; internal set; }
    }
}
