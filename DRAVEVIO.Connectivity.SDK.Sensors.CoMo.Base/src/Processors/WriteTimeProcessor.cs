/*
 * Sets the sensor's clock from a Unix timestamp in milliseconds. Whole seconds and the remainder
 * in microseconds are encoded as an RTC config and wrapped in a write request of type RtcType. The
 * request is written to the device-config characteristic. Listeners get OnTimeWriteSuccess as soon
 * as the write returns; no reply is read.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class WriteTimeProcessor : CoMoProcessor<long, bool, IWriteTimeListener>
    {
        public WriteTimeProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<bool> ExecuteAsync(long timestampInMilliseconds)
        {
            // For 5250 ms, EpochTime is 5 before conversion to little-endian and MicroSeconds is
            // 250 × 1000 = 250000; only the seconds value is converted.
            var dataToSend = CoMoRequestFactory.BuildWriteRequest(CoMoEncoder.EncodeRtcConfig(new ComoRtcConfig
            {
                EpochTime = ByteUtils.ToLittleEndian((uint)(timestampInMilliseconds / 1000)),
                MicroSeconds = (uint)(timestampInMilliseconds % 1000 * 1000)
            }), OperationTypes.RtcType, 0);
            await Transporter.WriteToCharacteristicAsync(Addresses.DeviceConfigAddress.WriteAddress, dataToSend);

            Listeners.DispatchEvents(p => p.OnTimeWriteSuccess());
            return true;
        }
    }
}
