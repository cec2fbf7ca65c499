/*
 * Reassembles trend records from notification packets into one byte array per record, indexed by
 * sequence number, with the record size chosen by firmware version and four packets counted per
 * record.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.Collectors
{
    internal class TrendDataCollector : Collector<byte[][]>
    {
        private int _lastSequenceLength;
        private int _currentSequence;
        private int _trendSize;
        internal TrendDataCollector(string firmwareVersion, int expectedPacketCount)
        {
            _trendSize = SensorParameters.GetTrendSize(firmwareVersion);
            // Total expected bytes: for example, 10 records of 52 bytes expect 520.
            _expectedCount = expectedPacketCount * _trendSize;
            _data = new byte[expectedPacketCount][];
            _lastSequenceLength = 0;
        }

        internal void Collect(byte[] rxData, int currentSequence)
        {
            // Null packets and sequences outside the allocated records are dropped before any
            // counter changes.
            if (rxData == null || currentSequence < 0 || currentSequence >= _data.Length)
            {
                return;
            }
            base.Collect(rxData);
            _currentSequence = currentSequence;
            if (_data[currentSequence] == null)
            {
                _data[currentSequence] = new byte[_trendSize];
            }
            // Clipped so a packet never writes past the record end; it is zero or negative once
            // the offset fills the record.
            int copyLength = System.Math.Min(rxData.Length, _trendSize - _lastSequenceLength);
            if (copyLength > 0)
            {
                System.Array.Copy(rxData, 0, _data[currentSequence], _lastSequenceLength, copyLength);
            }
            _rxCount += rxData.Length;
            // Next offset is this packet's length times the position within the group of four, so
            // with 20-byte packets a count of 2 gives 40.
            _lastSequenceLength = rxData.Length * (_collectCount % 4);
        }

        internal bool IsSequenceStart()
        {
            // True after a whole number of four-packet groups, meaning the next packet begins a
            // new record.
            return _collectCount > 0 && _collectCount % 4 == 0; 
        }

        internal byte[] GetLastTrend()
        {
            return _data[_currentSequence];
        }

        internal int GetNextSequenceNumber()
        {
            // For example, 8 packets collected gives sequence 2.
            return _collectCount / 4;
        }
    }
}
