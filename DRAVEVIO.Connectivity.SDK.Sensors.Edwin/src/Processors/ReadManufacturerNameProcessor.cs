/*
 * Reads the manufacturer name characteristic and turns its bytes into a string. The read callback
 * decodes the payload into _manufacturerName. After the read call is awaited, that same field is
 * sent to the listeners and returned, so listeners and caller see whatever it holds at that point.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    /// <summary>
    /// Implenentation of the ReadManufacturerNameProcessor class.
    /// </summary>
    internal class ReadManufacturerNameProcessor : EdwinProcessor<object, string, IReadManufacturerNameListener>
    {
        /// <summary>
        /// Shared between the callback and ExecuteAsync and kept across executions, so a read whose
        /// callback never fires yields the previous name, or null on the first read.
        /// </summary>
        private string _manufacturerName;

        /// <summary>
        /// Construct a _edwinTransporter with the given transport mechanism.
        /// </summary>
        /// <param name="transporter">The transport mechanism.</param>
        public ReadManufacturerNameProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        /// <summary>
        /// Reads the manufacturer name as a string
        /// </summary>
        protected async override Task<string> ExecuteAsync(object data)
        {
            await Transporter.ReadFromCharacteristicAsync(Constants.Characteristics.ManufacturerName, OnDataReceivedAsync, this);
            Listeners.DispatchEvents(p => p.OnManufacturerNameRead(_manufacturerName));
            return _manufacturerName;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            _manufacturerName = EdwinDecoder.BuildManufacturerName(data);
            return Task.FromResult(false);
        }
    }
}
