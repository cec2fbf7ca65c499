/*
 * Splits a config byte array into chunks of at most 16 bytes and hands out one chunk per
 * StreamNext call, along with a sequence number that starts at 0. Callers check IsComplete before
 * asking for the next chunk.
 */
using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Writers
{
    internal class ConfigWriter
    {
        private readonly byte[] _data;
        private readonly int _tagConfigSize;

        private int _txTotal;
        private short _sequenceNo = -1; // Each time the StreamNext() method is called, the _sequenceNo increments (The First is 0)

        internal ConfigWriter(byte[] data)
        {
            _data = data;
            _tagConfigSize = data.Length;
        }

        internal bool IsComplete()
        {
            return _txTotal >= _tagConfigSize;
        }

        internal byte[] StreamNext()
        {
            var result = _data.Skip(_txTotal).Take(GetNextStreamCount()).ToArray();

            _txTotal += result.Count();

            _sequenceNo++;

            return result;
        }

        private int GetNextStreamCount()
        {
            // e.g. 40 bytes give chunks of 16, 16 and 8. With exactly 32 bytes, the second chunk
            // takes the last 16 through the fallback return.
            if ((_txTotal + 16) < _tagConfigSize)
            {
                return 16;
            }
            return (byte) (_tagConfigSize - _txTotal);
        }

        internal int Position
        {
            get { return _txTotal; }
        }

        internal short SequenceNumber
        {
            get { return _sequenceNo; }
        }
    }
}
