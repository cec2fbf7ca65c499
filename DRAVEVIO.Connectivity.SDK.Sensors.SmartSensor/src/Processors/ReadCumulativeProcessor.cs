using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    /// <summary>
    /// Processor in charge of reading the cumulative analog value from a SmartSensor
    /// </summary>
    internal class ReadCumulativeProcessor : LvdauProcessor<Object, SmartSensorCumulative, IReadCumulativeListener>
    {

        /// <summary>
        /// Stores smart sensor cumulative
        /// </summary>
        private SmartSensorCumulative _cumulative = null;

        /// <summary>
        /// Public constructor for saving the transporter mean of communication between processor
        /// and SmartSensor.
        /// </summary>
        /// <param name="transporter"></param>
        public ReadCumulativeProcessor(BluetoothTransporter transporter) : base(transporter) { }

        /// <summary>
        /// Task to launch the cumulative reading process
        /// </summary>
        /// <param name="data">Unused object</param>
        /// <returns>Smart Sensor cumulative.</returns>
        protected override async Task<SmartSensorCumulative> ExecuteAsync(Object data)
        {
            // build start in response mode command
            var startProcessedBytes = SmartSensorRequestFactory.BuildStartProcessed((byte)Command.REQ_CUM_AN_DATA, 0);

            // write command and listen for response with data listener to the first notification listener
            await Transporter.WriteAndListenSingleNotifyAsync(startProcessedBytes, OnReadyAsync, this, 5);

            // return cumulative
            return _cumulative;   
        }


        /// <summary>
        /// Task to send the cumulative read request to the SmartSensor and parse the resulting SmartSensor response
        /// </summary>
        /// <param name="data"></param>
        /// <returns>A boolean indicating wheter another notification should be listened</returns>
        private async Task<Boolean> OnReadyAsync(Byte[] data)
        {
            // Sent once the sensor answers the start command, using the same command byte.
            var cumulativeBytes = SmartSensorRequestFactory.BuildRequestFrame((byte)CMD_IN.REQUEST, (byte)Command.REQ_CUM_AN_DATA);

            // Awaited so that ExecuteAsync returns only after OnResponseAsync has run.
            await Transporter.WriteAndListenSingleNotifyAsync(cumulativeBytes, OnResponseAsync, this, 3);

            // False ends listening on the start notification after one message.
            return false;
        }


        private async Task<Boolean> OnResponseAsync(Byte[] data)
        {
            // stop response
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            // build response
            var resultBytes = data.Skip(3).Take(16).ToArray();
            // The first 3 notification bytes are skipped, and only 14 of the next 16 enter the
            // checksum. Skip and Take don't throw on short input: a 10-byte notification gives 7
            // bytes.
            var dataBytes = resultBytes.Take(14).ToArray();
            // Set before the checksum test, so the caller gets the decoded value even on mismatch;
            // only listeners depend on the test.
            _cumulative = SmartSensorDecoder.BuildCumulative(resultBytes);
            
            // check crc
            if (SensorUtils.ComputeChecksum(dataBytes) == _cumulative.Crc)
            {
                Listeners.DispatchEvents(p => p.OnCumulativeRead(_cumulative));
            }
            else
            {
                // On mismatch, error listeners get code 309 and no read event is raised.
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = ErrorLvdau.ChecksumFailed });
            }

            return false;
        }
    }
}
