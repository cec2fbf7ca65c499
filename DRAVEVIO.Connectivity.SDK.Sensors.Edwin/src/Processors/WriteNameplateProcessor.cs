/*
 * Encodes an EdwinNameplate and writes it to the nameplate characteristic, reporting success as a
 * bool. _result is reset to false before the write and set to true only in OnResultReceivedAsync.
 * The returned value is therefore true only if the transporter invoked that callback before the
 * awaited write finished.
 */
using System;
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
    internal class WriteNameplateProcessor : EdwinProcessor<EdwinNameplate, bool, IWriteNameplateListener>
    {
        private bool _result;

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(EdwinNameplate nameplate)
        {
            // Without this reset, a true left by an earlier call on this instance would be
            // returned even if no callback fires this time.
            _result = false;
            var data = EdwinEncoder.EncodeWriteNameplate(nameplate);
            await Transporter.WriteToCharacteristicAsync(Characteristics.Nameplate, data, OnResultReceivedAsync, this);
            return _result;
        }

        private Task<bool> OnResultReceivedAsync()
        {
            _result = true;
            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());
            return Task.FromResult(false);
        }
    }
}
