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
    /// Processor in charge of reading the Sensor FW from a SmartSensor
    /// </summary>
    internal class ReadFirmwareProcessor : LvdauProcessor<Object, string, IReadFirmwareListener>
    {

        /// <summary>
        /// Stores smart sensor Firmware
        /// </summary>
        private String _firmware = null;

        /// <summary>
        /// Public constructor for saving the transporter mean of communication between processor
        /// and SmartSensor.
        /// </summary>
        /// <param name="transporter"></param>
        public ReadFirmwareProcessor(BluetoothTransporter transporter) : base(transporter) { }

        /// <summary>
        /// Task to launch the Firmware reading process
        /// </summary>
        /// <param name="data">Unused object</param>
        /// <returns>Smart Sensor Firmware.</returns>
        protected override async Task<String> ExecuteAsync(Object data)
        {
            // build start in response mode command
            var startProcessedBytes = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.FirmwareRead, 0);

            // write command and listen for response with data listener to the first notification listener
            await Transporter.WriteAndListenSingleNotifyAsync(startProcessedBytes, OnReadyAsync, this, 5);

            // return Firmware
            return _firmware;
        }


        /// <summary>
        /// Task to send the firmware read request to the SmartSensor and parse the resulting SmartSensor response
        /// </summary>
        /// <param name="data"></param>
        /// <returns>A boolean indicating wheter another notification should be listened</returns>
        private async Task<Boolean> OnReadyAsync(Byte[] data)
        {
            // Uses the same command byte, 7, as the start command in ExecuteAsync.
            var FWBytes = SmartSensorRequestFactory.BuildRequestFrame((byte)CMD_IN.REQUEST, FrameProcessedId.FirmwareRead);

            // Awaited so that ExecuteAsync returns only after the response has been handled.
            await Transporter.WriteAndListenSingleNotifyAsync(FWBytes, OnResponseAsync, this, 3);
            
            // False ends listening on the start notification after one message.
            return false;
        }


        private async Task<Boolean> OnResponseAsync(Byte[] data)
        {
            // The first 3 bytes are skipped as in the other processors, and every remaining byte
            // goes to the decoder.
            _firmware = SmartSensorDecoder.DecodeFirmware(SmartSensorDecoder.DecodeSensorInfo(data.Skip(3).ToArray()));

            // stop response
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            // Listeners are notified only after the stop command has been written.
            Listeners.DispatchEvents(p => p.OnFirmwareRead(_firmware));
            
            // A single notification completes the read.
            return false;
        }
    }
}
