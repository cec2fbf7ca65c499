/*
 * Builds one chunk of a multi-part nameplate write: two fixed header bytes, the writer's sequence
 * number, then the next GetNextTxByteCount() bytes of Data starting at TxByteCount.
 */
using System.IO;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.Writers;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils
{
    internal class PumpSensorRequestFactory
    {
        internal static byte[] BuildWriteNameplateRequest(NameplateWriter nameplateWriter)
        {
            // The stream wraps a fixed array, so ToArray returns the whole preallocated buffer:
            // GetNextTxByteCount() + 4 bytes, with any unwritten tail left as zeros.
            using (MemoryStream ms = new MemoryStream(new byte[nameplateWriter.GetNextTxByteCount() + 4]))
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                writer.Write((byte) 0x23);
                writer.Write((byte) 0x45);
                writer.Write(nameplateWriter.GetSequenceNumber().ToLittleEndian());
                writer.Write(nameplateWriter.Data.Skip(nameplateWriter.TxByteCount)
                    .Take(nameplateWriter.GetNextTxByteCount())
                    .ToArray());
                return ms.ToArray();
            }
        }
    }
}
