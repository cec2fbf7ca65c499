using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.Writers
{
    /// <summary>
    /// Tracks how much of an encoded nameplate has gone out in 16-byte packets; the total size
    /// comes from the firmware version, not from the length of Data.
    /// </summary>
    internal class NameplateWriter
    {
        private readonly int _nameplateSize;
        public NameplateWriter(byte[] data, string firmwareVersion)
        {
            _nameplateSize = SensorParameters.GetNameplateSize(firmwareVersion);
            Data = data;
            TxByteCount = 0;
        }

        internal int GetNextTxByteCount()
        {
            // Full packets are sent while a whole one still fits, and the last packet carries the
            // remainder. For a 61-byte nameplate that gives 16, 16, 16 and then 13 bytes.
            if(TxByteCount + SensorParameters.NameplateWritePacketSize < _nameplateSize)
            {
                return SensorParameters.NameplateWritePacketSize;
            }
            // Narrowed to a byte, which holds because the remainder is at most 16.
            return (byte)(_nameplateSize - TxByteCount);
        }

        internal short GetSequenceNumber()
        {
            // Counts the packets already sent, so the sequence numbers run 0, 1, 2, 3 while every
            // packet before the last is full.
            return (short)(TxByteCount / SensorParameters.NameplateWritePacketSize);
        }

        internal void AddTxByteCount(int count)
        {
            TxByteCount = TxByteCount + count;
        }

        /// <summary>
        /// Quick check to determine if all of the data has been sent via the API
        /// </summary>
        /// <returns>True if all of the total bytes of the nameplate data have been sent</returns>
        internal bool IsComplete()
        {
            return TxByteCount >= _nameplateSize;
        }

        internal byte[] Data { get; }

        internal int TxByteCount { get; private set; }
    }
}
