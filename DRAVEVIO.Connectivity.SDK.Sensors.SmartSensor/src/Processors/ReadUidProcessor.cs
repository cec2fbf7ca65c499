/*
 * Reads the sensor UID in two exchanges over the Bluetooth transporter. The first notification
 * after the start frame triggers a poll frame, and the notification answering that poll carries
 * the UID. The response handler stores the UID as hex, writes a stop frame and notifies listeners,
 * and ExecuteAsync then returns the stored value.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class ReadUidProcessor : LvdauProcessor<object, string, IReadUidListener>
    {
        /// <summary>
        /// Set only by OnResponseAsync; it carries the UID from the notification callback to the
        /// value ExecuteAsync returns.
        /// </summary>
        private string _hexUid;

        public ReadUidProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<string> ExecuteAsync(object startParameter)
        {
            byte[] request = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.UidRead, 0);

            await Transporter.WriteAndListenSingleNotifyAsync(request, OnReadyAsync, this, 5);

            return _hexUid;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // poll command id equals to 10
            byte[] pollCommand = SmartSensorRequestFactory.BuildRequestFrame(2, FrameProcessedId.UidRead);
            await Transporter.WriteAndListenSingleNotifyAsync(pollCommand, OnResponseAsync, this, 3);

            return false;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {
            // The first three bytes are header, so decoding starts at the payload.
            var sensorInfo = data.Skip(3).ToArray();
            var index = SmartSensorDecoder.DecodeSensorInfo(sensorInfo);
            var uid = SmartSensorDecoder.DecodeUid(index);
            // Uppercase hex with no padding or prefix, so a UID of 255 becomes "FF".
            _hexUid = uid.ToString("X");

            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            Listeners.DispatchEvents(p => p.OnUidRead(_hexUid));

            return false;
        }
    }
}
