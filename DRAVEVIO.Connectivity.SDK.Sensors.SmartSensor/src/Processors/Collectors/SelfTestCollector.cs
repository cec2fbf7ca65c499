using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Collectors
{
    /// <summary>
    /// Collects the self test data.
    /// </summary>
    internal class SelfTestCollector : Collector<byte[]>
    {
        /// <summary>
        /// Initializes this instance of the self test collector.
        /// </summary>
        /// <param name="expectedCount">The expected number of self test bytes to be collected.</param>
        internal SelfTestCollector(int expectedCount)
            : base(expectedCount)
        {
            // The buffer is sized to the full expected byte count. Frames are appended by Collect
            // until it is filled.
            _data = new byte[expectedCount];
        }

        /// <summary>
        /// Stores the self test data bytes from the sensor.
        /// </summary>
        /// <param name="rxData">The sensor data received.</param>
        /// <param name="length">The sensor data length.</param>
        internal void Collect(byte[] rxData, int length)
        {
            base.Collect(rxData);
            // Copies only length bytes at the running offset. The sum of all lengths must not
            // exceed expectedCount.
            Array.Copy(rxData, 0, _data, _rxCount, length);
            _rxCount += length;
        }
    }
}
