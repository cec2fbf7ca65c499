/*
 * Reads the self-test characteristic once and decodes the reply in the read callback into a field.
 * ExecuteAsync then dispatches that value to listeners and returns it.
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
    internal class ReadSelfTestProcessor : EdwinProcessor<object, EdwinSelfTestData, IReadSelfTestListener>
    {
        private EdwinSelfTestData _selfTest;

        public ReadSelfTestProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<EdwinSelfTestData> ExecuteAsync(object data)
        {
            await Transporter.ReadFromCharacteristicAsync(Characteristics.SelfTest, OnDataReceivedAsync, this);
            // The listener receives whatever the callback stored during the awaited read.
            Listeners.DispatchEvents(p => p.OnSelfTestRead(_selfTest));
            return _selfTest;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // Stored in the field because the callback's own return value is a bool, not the
            // decoded data.
            _selfTest = EdwinDecoder.BuildSelfTest(data);
            return Task.FromResult(false);
        }
    }
}
