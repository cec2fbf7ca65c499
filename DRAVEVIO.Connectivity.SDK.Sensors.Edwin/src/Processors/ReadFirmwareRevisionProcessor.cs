/*
 * Reads the firmware revision characteristic over Bluetooth and reports the decoded string. The
 * transporter hands the raw bytes to OnDataReceivedAsync, which decodes them into
 * _firmwareRevision. Once the read is awaited, ExecuteAsync passes that field to the listeners and
 * returns it, so the callback must run before the read's task completes for the new value to be
 * seen.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    /// <summary>
    /// Implenentation of the ReadFirmwareRevisionProcessor class.
    /// </summary>
    internal class ReadFirmwareRevisionProcessor : EdwinProcessor<object, string, IReadFirmwareRevisionListener>
    {
        /// <summary>
        /// Set only by the read callback; if the callback is not invoked, this keeps its earlier
        /// value, which is null before any read.
        /// </summary>
        private string _firmwareRevision;

        /// <summary>
        /// Construct a _edwinTransporter with the given transport mechanism.
        /// </summary>
        /// <param name="transporter">The transport mechanism.</param>
        public ReadFirmwareRevisionProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        /// <summary>
        /// Reads the firmware revision.
        /// </summary>
        protected async override Task<string> ExecuteAsync(object data)
        {
            await Transporter.ReadFromCharacteristicAsync(Constants.Characteristics.FirmwareRevision, OnDataReceivedAsync, this);
            Listeners.DispatchEvents(p => p.OnFirmwareRevisionRead(_firmwareRevision));
            return _firmwareRevision;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            _firmwareRevision = EdwinDecoder.BuildFirmwareRevision(data);
            return Task.FromResult(false);
        }
    }
}
