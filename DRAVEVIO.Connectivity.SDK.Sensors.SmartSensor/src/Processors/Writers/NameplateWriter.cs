/*
 * Tracks progress of a 179-byte nameplate write sent in 16-byte chunks; the caller slices Data
 * itself and reports each sent chunk through AddTxByteCount.
 */
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Writers
{
    internal class NameplateWriter
    {
        internal byte[] Data { get; }

        internal int TxByteCount { get; private set; }

        public NameplateWriter(byte[] data)
        {
            Data = data;
            TxByteCount = 0;
        }

        internal int GetNextTxByteCount()
        {
            // 179 bytes give eleven chunks of 16 and then one of 3, with sequence numbers 0 to 11.
            return TxByteCount + 16 < 179 ? 16 : (byte)(179 - TxByteCount);
        }

        internal short GetSequenceNumber()
        {
            return (short)(TxByteCount / 16);
        }

        internal void AddTxByteCount(int count)
        {
            TxByteCount += count;
        }

        internal bool IsComplete()
        {
            return TxByteCount >= 179;
        }
    }
}
