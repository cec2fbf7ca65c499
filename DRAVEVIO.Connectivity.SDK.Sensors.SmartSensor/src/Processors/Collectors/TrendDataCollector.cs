/*
 * Reassembles trend records that arrive split over several packets into one byte array per
 * sequence. The firmware version fixes record size and packets per record, and Collect writes each
 * packet at an offset derived from the base collect count.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Collectors
{
    /// <summary>
    /// Collects the trend data.
    /// </summary>
    internal class TrendDataCollector : Collector<byte[][]>
    {
        private int _lastSequenceLength;
        private int _currentSequence;
        private int _trendSize;
        private int _packetCount;

        /// <summary>
        /// Initializes this instance of the trend data collector.
        /// </summary>
        /// <param name="firmwareVersion">The smart sensor firmware version.</param>
        /// <param name="expectedPacketCount">The expected packet count.</param>
        internal TrendDataCollector(string firmwareVersion, int expectedPacketCount)
        {
            // Versions 8.7 and later use 48-byte records in 3 packets, 8.5 and later 32 bytes in
            // 2, older ones 29 bytes in 2.
            if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("8.7"))
            {
                _trendSize = 48;
                _packetCount = 3;
            }
            else if (StringUtils.ToVersion(firmwareVersion) >= StringUtils.ToVersion("8.5"))
            {
                _trendSize = 32;
                _packetCount = 2;
            }
            else
            {
                _trendSize = 29;
                _packetCount = 2;
            }

            SetExpectedCount(expectedPacketCount * _trendSize);
            _data = new byte[expectedPacketCount][];
            _lastSequenceLength = 0;
        }


        /// <summary>
        /// Stores the trend data.
        /// </summary>
        /// <param name="rxData">Sensor data received.</param>
        /// <param name="currentSequence">Current sequence received.</param>
        internal void Collect(byte[] rxData, int currentSequence)
        {
            base.Collect(rxData);
            _currentSequence = currentSequence;

            // A record's array is created on its first packet and reused for the packets that
            // follow.
            if (_data[currentSequence] == null)
            {
                _data[currentSequence] = new byte[_trendSize];
            }

            Array.Copy(rxData, 0, _data[currentSequence], _lastSequenceLength, rxData.Length);
            _rxCount += rxData.Length;

            // With 3 packets of 16 bytes and the count at 1, 2 and 3 after each call, the next
            // offset is 16, 32, then 0 for a new record.
            _lastSequenceLength = _collectCount % _packetCount * rxData.Length;
        }

        internal bool IsSequenceStart()
        {
            return _collectCount > 0 && _collectCount % _packetCount == 0;
        }

        internal byte[] GetLastTrend()
        {
            return _data[_currentSequence];
        }

        internal int GetNextSequenceNumber()
        {
            // Integer division: after 5 packets with 2 per record, the next sequence number is 2.
            return _collectCount / _packetCount; // start === 0
        }
    }
}
