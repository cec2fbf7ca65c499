/*
 * Tracks how a payload is split into packets that fit the negotiated MTU. The body size is the MTU
 * minus the 2-byte header and the 3-byte meta, so an MTU of 247 gives 242 bytes and 23 gives 18. A
 * sender reads the next length, EOT flag and two-bit sequence number, then adds the bytes sent
 * until IsComplete returns true.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers
{
    internal class CoMoWriter
    {
        private int _packetSize;
        internal byte[] Data { get; }
        internal int TxByteCount { get; private set; }
        
        public CoMoWriter(byte[] data)
        {
            if (data == null || !data.Any())
            {
                throw new ArgumentException("data");
            }

            var mtuSize = ConnectivityCoreSdk.PlatformServices.ResolveMtuSize(CoMoDeviceType.Instance);
            // Rejects an unknown MTU or one outside 23 to 247, which keeps the packet size between
            // 18 and 242.
            if (!mtuSize.HasValue || mtuSize < 23 || mtuSize > 247)
            {
                throw new NotSupportedException("Mtu size must be between 23 and 247");
            }

            _packetSize = mtuSize.Value - SensorParameters.HeaderSize - SensorParameters.MetaSize;
            Data = data;
            TxByteCount = 0;
        }

        internal int GetNextTxByteCount()
        {
            if (TxByteCount + _packetSize < Data.Length)
            {
                return _packetSize;
            }
            // For 500 bytes at MTU 247, the lengths are 242, 242 and then 16; the last length
            // never exceeds the packet size, so it fits in a byte.
            return (byte)(Data.Length - TxByteCount);
        }

        internal byte GetEot()
        {
            return Convert.ToByte(TxByteCount + _packetSize >= Data.Length);
        }

        /// <summary>
        /// Counts full packets sent modulo 4, so after four packets of 242 bytes it wraps back to
        /// 0.
        /// </summary>
        internal byte GetSequenceNumber() => (byte)(TxByteCount / _packetSize % 4);

        internal void AddTxByteCount(int count)
        {
            TxByteCount += count;
        }

        internal bool IsComplete() => TxByteCount >= Data.Length;
    }
}
