/*
 * Reads the sensor's real-time clock. ExecuteAsync sends a read request for the clock item to the
 * device-config address and waits for one notification, which OnDataReceived checks and decodes
 * into _timestamp. The uint epoch value is widened to long on return.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;


using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadTimeProcessor : CoMoProcessor<object, long, ICoMoProcessorListener>
    {
        private uint _timestamp;
        public ReadTimeProcessor(BluetoothTransporter transporter)
            : base(transporter)
        { }

        protected override async Task<long> ExecuteAsync(object data)
        {
            byte[] request = CoMoRequestFactory.BuildReadRequest((byte)HeaderReservedByte.DeviceConfig, (byte)DeviceConfigItem.RealTimeClock);
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, request, OnDataReceived, this);
            return _timestamp;
        }

        private Task<bool> OnDataReceived(byte[] header, byte[] payload)
        {
            // Only a 12-byte payload is accepted; any other length raises an InvalidResponse error
            // event, and nothing is decoded.
            if (payload.Length!=12)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse));
            }
            else
            {
                // Because there is a single reply, the header must carry sequence number 0, and
                // the exchange is passed as complete.
                HandleHeaderErrors(header, CoMoSequenceNumber.Number0, true);

                ComoRtcConfig rtcConfig = CoMoDecoder.BuildRtcConfig(payload);
                _timestamp = rtcConfig.EpochTime;
            }
            
            // The result is false whether or not the payload was accepted.
            return Task.FromResult(false);
        }
    }
}
