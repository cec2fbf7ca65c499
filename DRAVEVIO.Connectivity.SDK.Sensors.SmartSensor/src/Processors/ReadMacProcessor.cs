using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    /// <summary>
    /// Processor in charge of reading the Sensor Mac from a SmartSensor
    /// </summary>
    internal class ReadMacProcessor : LvdauProcessor<Object, string, IReadMacListener>
    {

        /// <summary>
        /// Stores smart sensor mac address
        /// </summary>
        private String _mac = null;

        /// <summary>
        /// Public constructor for saving the transporter mean of communication between processor
        /// and SmartSensor.
        /// </summary>
        /// <param name="transporter"></param>
        public ReadMacProcessor(BluetoothTransporter transporter) : base(transporter) { }

        /// <summary>
        /// Task to launch the mac reading process
        /// </summary>
        /// <param name="data">Unused object</param>
        /// <returns>Smart Sensor mac.</returns>
        protected override async Task<String> ExecuteAsync(Object data)
        {
            // build start in response mode command
            var startProcessedBytes = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.MacRead, 0);

            // write command and listen for response with data listener to the first notification listener
            await Transporter.WriteAndListenSingleNotifyAsync(startProcessedBytes, OnReadyAsync, this, 5);

            // return mac
            return _mac;
        }


        /// <summary>
        /// Task to send the mac read request to the SmartSensor and parse the resulting SmartSensor response
        /// </summary>
        /// <param name="data"></param>
        /// <returns>A boolean indicating wheter another notification should be listened</returns>
        private async Task<Boolean> OnReadyAsync(Byte[] data)
        {
            // Uses the same command byte, 6, as the start command in ExecuteAsync.
            var macBytes = SmartSensorRequestFactory.BuildRequestFrame((byte)CMD_IN.REQUEST, FrameProcessedId.MacRead);

            // Awaited so that ExecuteAsync returns _mac only after this response handler has
            // finished.
            await Transporter.WriteAndListenSingleNotifyAsync(macBytes, OnResponseAsync, this, 3);

            // False ends listening on the start notification after one message.
            return false;
        }

        /// <summary>
        /// On smart sensor response.
        /// </summary>
        /// <param name="data">Smart sensor response bytes.</param>
        /// <returns>Another notification required indication.</returns>
        private async Task<Boolean> OnResponseAsync(Byte[] data)
        {
            // The first 3 bytes are skipped, and every remaining byte goes to DecodeSensorInfo
            // before the MAC is extracted.
            _mac = SmartSensorDecoder.DecodeMac(SmartSensorDecoder.DecodeSensorInfo(data.Skip(3).ToArray()));

            // stop response
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            // Listeners are notified only after the stop command has been written.
            Listeners.DispatchEvents(p => p.OnMacRead(_mac));

            // A single notification completes the read.
            return false;
        }
    }
}
