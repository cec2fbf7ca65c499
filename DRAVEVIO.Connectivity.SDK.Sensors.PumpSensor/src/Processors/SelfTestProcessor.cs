using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    internal class SelfTestProcessor : MaintenanceProcessor<bool, Sensors.SmartSensor.Models.SmartSensorSelfTest, Sensors.SmartSensor.Listeners.ISelfTestListener>
    {
        // Members
        private Sensors.SmartSensor.Models.SmartSensorSelfTest _result;
        private SelfTestCollector _collector;

        public SelfTestProcessor(BluetoothTransporter transporter) : base(transporter)
        { }

        /// <summary>
        /// Runs one self-test exchange and returns the decoded result, or null when the packets
        /// never completed or the checksum did not match; listeners get either the completion event
        /// or a CommandFailed error.
        /// </summary>
        protected override async Task<Sensors.SmartSensor.Models.SmartSensorSelfTest> ExecuteAsync(bool newTest)
        {
            // The sensor takes the new-test flag as a single byte: 0x01 starts a fresh test, 0x00
            // asks for the last stored result.
            byte newTestByte = newTest ? (byte)0x01 : (byte)0x00;

            // A fresh collector per run, so counts left over from an earlier run cannot shift the
            // sequence check.
            _collector = new SelfTestCollector(SmartSensorSelfTest.ExpectedDataLength);
            byte[] request = SmartSensorRequestFactory.BuildStartSelfTest(newTestByte);
            // Send the Start Self Test command and wait for the sensor to send all of its response notifications
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(request, OnResponseAsync, this, (int)SensorCommand.StartSelfTest);

            // Send the Stop command to put the sensor back to idle
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            // _result is only set once every packet arrived in order and the checksum matched, so
            // null covers both a short run and a corrupt one.
            if(_result != null)
            {
                // Dispatch the self-test complete event
                Listeners.DispatchEvents(p => p.OnSelfTestComplete(_result));
            }
            else
            {
                // If the result is null the self test failed, dispatch an error event
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandFailed));
            }
            return _result;
        }

        /// <summary>
        /// Returning true keeps listening for more notifications; returning false ends the
        /// exchange, whether the data was complete, out of order or too short.
        /// </summary>
        private async Task<bool> OnResponseAsync(byte[] data)
        {
            // Received data, the first byte is the packet header
            // and the next 2 bytes are the current sequence number, which must match
            // the number of packets collected so far, before the actual self-test data.
            if (data == null || data.Length < 3)
            {
                // A packet shorter than header plus sequence number ends the exchange, and the
                // result stays null.
                return false;
            }
            // Only the low five bits of the header are passed on as the packet value.
            byte packet = (byte)(data[0] & 0x1F);
            // The sequence number is read as a little-endian 16-bit value and must equal the
            // packets collected so far; for example, the third packet must carry 2.
            if(data.Skip(1).Take(2).ToArray().ToShort().ToLittleEndian() == _collector.GetCollectCount())
            {
                // The three header bytes are stripped so the collector only holds self-test
                // payload.
                _collector.Collect(data.Skip(3).ToArray(), packet);
            }
            else
            {
                // A skipped or repeated packet ends the exchange without a result instead of
                // collecting data out of order.
                return false;
            }

            if (_collector.IsComplete())
            {
                // If data is complete, build the data from the collected data
                SmartSensorSelfTest result = PumpSensorDecoder.BuildSelfTest(_collector.GetData());

                // Compute the checksum and validate it
                ushort computedChecksum = Utils.SensorUtils.ComputeChecksum(_collector.GetData().Take(_collector.GetData().Length - 2).ToArray());
                if (computedChecksum == result.Checksum)
                {
                    _result = result;
                }
                // Completion ends the exchange whether or not the checksum matched.
                return false;
            }
            return true;
        }
    }
}
