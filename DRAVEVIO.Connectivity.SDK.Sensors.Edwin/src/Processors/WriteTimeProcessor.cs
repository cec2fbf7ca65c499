/*
 * Encodes a long time value and writes it to the real-time clock characteristic. It returns true
 * only when OnResultReceivedAsync has run, set _result and notified listeners with
 * OnWriteTimeSuccess. EdwinEncoder.EncodeRtc alone decides how the value is turned into bytes.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class WriteTimeProcessor : EdwinProcessor<long, bool, IWriteTimeListener>
    {
        private bool _result;

        public WriteTimeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(long time)
        {
            _result = false;
            var data = EdwinEncoder.EncodeRtc(time);
            await Transporter.WriteToCharacteristicAsync(Characteristics.RealTimeClock, data, OnResultReceivedAsync,
                this);
            return _result;
        }

        private Task<bool> OnResultReceivedAsync()
        {
            // Any call to this callback counts as success, since it takes no parameters and
            // inspects no response bytes.
            _result = true;
            Listeners.DispatchEvents(p => p.OnWriteTimeSuccess());
            return Task.FromResult(false);
        }
    }
}
