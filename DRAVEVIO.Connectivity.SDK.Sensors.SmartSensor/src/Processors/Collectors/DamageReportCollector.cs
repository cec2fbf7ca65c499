using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Collectors
{
    /// <summary>
    /// Collects the daily damage reports.
    /// </summary>
    internal class DamageReportCollector : Collector<byte[]>
    {
        /// <summary>
        /// Each damage record occupies 10 bytes on the wire. For example, 3 reports need a 30 byte
        /// buffer.
        /// </summary>
        private const int DamageReportSetSize = 10;

        /// <summary>
        /// Gets the number of damages expected.
        /// </summary>
        public int DamageCount { get; }

        /// <summary>
        /// Initialize this instance of the damage report collector.
        /// </summary>
        /// <param name="damageReportCount">The number of damages expected.</param>
        internal DamageReportCollector(int damageReportCount)
            : base(damageReportCount * DamageReportSetSize)
        {
            // The expected byte count passed to the base is reports times 10, while DamageCount
            // keeps the report count itself.
            DamageCount = damageReportCount;
            _data = new byte[damageReportCount * DamageReportSetSize];
        }

        /// <summary>
        /// Stores the data bytes from the sensor.
        /// </summary>
        /// <param name="rxData">The smart sensor data received.</param>
        /// <param name="length">The smart sensor data length</param>
        internal void Collect(byte[] rxData, byte length)
        {
            // Only the first length bytes of rxData are copied. The running offset _rxCount
            // advances by the same amount, so frames are appended in arrival order.
            base.Collect(rxData);
            Array.Copy(rxData, 0, _data, _rxCount, length);
            _rxCount += length;
        }
    }
}
