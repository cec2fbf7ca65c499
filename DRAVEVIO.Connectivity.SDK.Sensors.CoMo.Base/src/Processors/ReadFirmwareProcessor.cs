/*
 * Reads the firmware version string. ExecuteAsync sends a read request for the firmware config
 * item, and the transporter hands each notification to OnDataReceivedAsync, which validates the
 * header and stores the payload. After the exchange ends, all stored payloads are joined in
 * arrival order and decoded by CoMoDecoder.GetFirmwareVersion. The result goes to
 * IReadFirmwareListener subscribers and to the caller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

using Addresses = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants.Addresses;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadFirmwareProcessor : CoMoProcessor<object, string, IReadFirmwareListener>
    {

        private IList<byte[]> _data;

        public ReadFirmwareProcessor(BluetoothTransporter transporter)
            : base(transporter)
        { }

        protected override async Task<string> ExecuteAsync(object data)
        {
            // A new list is made on each call, and its count doubles as the packet counter for the
            // sequence checks.
            _data = new List<byte[]>();

            byte[] request = CoMoRequestFactory.BuildReadRequest((byte)HeaderReservedByte.Configuration, (byte)ConfigItem.Firmware);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, request, OnDataReceivedAsync, this);

            var firmwareVersion = CoMoDecoder.GetFirmwareVersion(_data.SelectMany(p => p).ToArray());
            Listeners.DispatchEvents(p => p.OnFirmwareRead(firmwareVersion));
            return firmwareVersion;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The expected sequence number is taken before the payload is added, so the first
            // packet must carry 0 and the second 1, wrapping at MaxNumber.
            HandleHeaderErrors(header, _data.Count%CoMoSequenceNumber.MaxNumber);
            _data.Add(payload);
            bool isComplete = !CoMoDecoder.IsEot(header);
            return Task.FromResult(isComplete);
        }
    }
}
