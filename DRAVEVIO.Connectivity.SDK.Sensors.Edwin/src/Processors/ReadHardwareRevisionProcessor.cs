/*
 * Reads the hardware revision characteristic once, decodes the bytes into a string, dispatches it
 * to the listeners and returns it. The read callback OnDataReceivedAsync stores the decoded value
 * in _hardwareRevision, and ExecuteAsync then reads that field, so the dispatch and the return
 * must come after the awaited read.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadHardwareRevisionProcessor : EdwinProcessor<object, string, IReadHardwareRevisionListener>
    {
        /// <summary>
        /// Holds the last decoded revision between calls; it stays null until a read callback has
        /// run.
        /// </summary>
        private string _hardwareRevision;

        public ReadHardwareRevisionProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<string> ExecuteAsync(object data)
        {
            await Transporter.ReadFromCharacteristicAsync(Characteristics.HardwareRevision, OnDataReceivedAsync, this);

            Listeners.DispatchEvents(p =>
            {
                p.OnHardwareRevisionRead(_hardwareRevision);
            });

            return _hardwareRevision;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            _hardwareRevision = EdwinDecoder.BuildHardwareRevision(data);

            return Task.FromResult(false);
        }
    }
}
