/*
 * Fixed per-sensor sampling profiles, each tying a raw frame id to a sampling value and to the
 * count and byte size of the samples in a frame.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau
{
    internal class RawSampling
    {
        /// <summary>
        /// Per frame: Microphone gives 4 samples × 4 bytes = 16 bytes, while Magnetometer and
        /// Accelerometer give 2 × 6 = 12.
        /// </summary>
        internal static readonly RawSampling Microphone = new RawSampling(0x01, 4096, 4, 4);
        internal static readonly RawSampling Magnetometer = new RawSampling(0x02, 1024, 2, 6);
        internal static readonly RawSampling Accelerometer = new RawSampling(0x03, 1024, 2, 6);
        internal static readonly RawSampling TemperatureSensor = new RawSampling(0x04, 4, 4, 2);
        internal static readonly RawSampling BatteryVoltage = new RawSampling(0x05, 1, 4, 4);

        /// <summary>
        /// Values are stored as given, without range checks.
        /// </summary>
        internal RawSampling(byte rawFrameId, short sampling, short samplesPerFrame, short bytesPerSample)
        {
            RawFrameId = rawFrameId;
            Sampling = sampling;
            SamplesPerFrame = samplesPerFrame;
            BytesPerSample = bytesPerSample;
        }

        internal byte RawFrameId { get; }
        internal short Sampling { get; }
        internal short SamplesPerFrame { get; }
        internal short BytesPerSample { get; }
    }
}
