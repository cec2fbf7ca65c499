/*
 * Reads the sensor configuration. ExecuteAsync sends one read request for the sensor config item,
 * and the transporter passes each notification to OnDataReceivedAsync. That callback collects
 * payloads, checks each header against the expected sequence number and decodes a CoMoTagConfig
 * once the collector is complete. The decoded value is kept in _sensorConfig, passed to
 * IReadConfigListener subscribers and returned.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

using Addresses = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants.Addresses;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadConfigProcessor : CoMoProcessor<object, CoMoTagConfig, IReadConfigListener>
    {
        private CoMoTagConfig _sensorConfig;
        private ByteArrayCollector _collector;
        private int _sequenceNumber;

        public ReadConfigProcessor(BluetoothTransporter transporter)
            : base(transporter)
        { }

        protected override async Task<CoMoTagConfig> ExecuteAsync(object data)
        {
            // The collector and the counter are reset on every call, so packets from an earlier
            // read are not mixed into this one.
            _collector = new ByteArrayCollector(31);
            _sequenceNumber = 0;

            byte[] request = CoMoRequestFactory.BuildReadRequest((byte)HeaderReservedByte.Configuration, (byte)ConfigItem.Sensor);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, request, OnDataReceivedAsync, this);
			Listeners.DispatchEvents(p => p.OnConfigRead(_sensorConfig));
			return _sensorConfig;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);

            if (_collector.IsComplete())
            {
                _sensorConfig = CoMoDecoder.BuildTagConfig(_collector.GetData());
            }

            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            // The expected number wraps at CoMoSequenceNumber.MaxNumber: after MaxNumber - 1, the
            // next packet must carry 0.
            _sequenceNumber = (++_sequenceNumber) % CoMoSequenceNumber.MaxNumber;

            // The value handed back to the transporter is true unless CoMoDecoder.IsEot reports
            // this header, so it turns false on the header that IsEot flags.
            bool isComplete = !CoMoDecoder.IsEot(header);
            return Task.FromResult(isComplete);
        }
    }
}
