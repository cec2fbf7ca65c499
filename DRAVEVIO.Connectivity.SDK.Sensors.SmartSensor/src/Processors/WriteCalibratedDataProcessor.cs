/*
 * Sends a measured current to the sensor in a start frame and returns the calibrated data it
 * reports back. A single notification is decoded by OnRequestAsync into _calibratedData and
 * announced to listeners. A stop frame is written afterwards whether or not that notification
 * arrived.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class WriteCalibratedDataProcessor : LvdauProcessor<float, SmartSensorCalibratedData,
        IWriteCalibratedDataListener>
    {
        private SmartSensorCalibratedData _calibratedData;

        public WriteCalibratedDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<SmartSensorCalibratedData> ExecuteAsync(float measuredCurrent)
        {
            var lvsCurrent = ByteUtils.ToLittleEndian(measuredCurrent);
            // This is cleared first, so a run in which no notification is handled returns null
            // instead of an earlier result.
            _calibratedData = null;

            var request = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.WriteCalibratedData, lvsCurrent);
            await Transporter.WriteAndListenSingleNotifyAsync(request, OnRequestAsync, this, 3);

            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            return _calibratedData;
        }

        private Task<bool> OnRequestAsync(byte[] data)
        {
            // The payload follows three header bytes. The success event is dispatched from inside
            // this callback, before ExecuteAsync writes the stop frame.
            _calibratedData = SmartSensorDecoder.BuildCalibratedData(data.Skip(3).ToArray());
            Listeners.DispatchEvents(p => p.OnCalibratedDataWriteSuccess(_calibratedData));

            return Task.FromResult(false);
        }
    }
}
