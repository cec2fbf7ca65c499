using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Collectors
{
    /// <summary>
    /// Collects the raw sample data.
    /// </summary>
    internal class RawDataCollector : Collector<byte[][]>
    {
        /// <summary>
        /// Gets a copy of raw sampling configuration.
        /// </summary>
        private RawSampling _rawSampling;

        /// <summary>
        /// Initializes this instance of the raw data collector.
        /// </summary>
        /// <param name="rxSampleSize">The number of samples expected.</param>
        /// <param name="rawSampling">The raw sampling configuration based on the firmware version.</param>
        internal RawDataCollector(int rxSampleSize, RawSampling rawSampling)
            : base(rxSampleSize)
        {
            // One slot per expected sample. Each slot is filled with BytesPerSample bytes cut out
            // of a frame.
            _data = new byte[rxSampleSize][];
            _rawSampling = rawSampling;
        }

        /// <summary>
        /// Stores the sampling data bytes from the sensor.
        /// </summary>
        /// <param name="rxData">The smart sensor data received.</param>
        internal void Collect(byte[] rxData)
        {
            base.Collect(rxData);

            // A frame carries up to SamplesPerFrame samples. The loop stops at the expected count,
            // so a padded last frame does not overflow _data.
            for (int i = 0; i < _rawSampling.SamplesPerFrame && (_rxCount < _expectedCount); ++i)
            {
                _data[_rxCount] = new byte[_rawSampling.BytesPerSample];
                // Samples are packed back to back. For example, with 4 bytes per sample, the third
                // sample starts at offset 8.
                var offset = i * _rawSampling.BytesPerSample;
                Array.Copy(rxData, offset, _data[_rxCount], 0, _rawSampling.BytesPerSample);
                ++_rxCount;
            }
        }
    }
}
