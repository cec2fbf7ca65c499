/*
 * Sets the sensor's clock. ExecuteAsync sends a time-write start request carrying the given time
 * in seconds, and when the sensor's notification arrives, OnReadyAsync sends a stop request,
 * records success and informs listeners.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class WriteTimeProcessor : LvdauProcessor<long, bool, IWriteTimeListener>
    {
        private bool _success;

        public WriteTimeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(long timestampInMillis)
        {
            // Milliseconds become whole seconds by integer division, e.g. 12345678 ms gives 12345
            // s, and the result must fit in an int.
            var timestampInSeconds = ByteUtils.ToLittleEndian((int) (timestampInMillis/1000));

            var requestBytes = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.TimeWrite, timestampInSeconds);

            await Transporter.WriteAndListenSingleNotifyAsync(requestBytes, OnReadyAsync, this, 5);

            return _success;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // The stop write is awaited before success is recorded, so if that write throws, this
            // call neither sets _success nor sends the success event.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            _success = true;

            Listeners.DispatchEvents(p => p.OnTimeWriteSuccess());

            return false;
        }
    }
}
