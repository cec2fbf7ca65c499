/*
 * Collects chunks into a byte array of the expected size; for example, chunks of 4 and then 2
 * bytes fill a 6-byte collector and complete it.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    using System;

    internal class ByteArrayCollector : Collector<byte[]>
    {
        internal ByteArrayCollector(int expectedCount)
            : base(expectedCount)
        {
            _data = new byte[expectedCount];
        }

        internal void Collect(byte[] rxData)
        {
            base.Collect(rxData);
            Array.Copy(rxData, 0, _data, _rxCount, rxData.Length);
            _rxCount += rxData.Length;
        }
    }
}
