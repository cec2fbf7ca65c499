/*
 * Reads the pump's cumulative counters through a chain of Bluetooth exchanges. It sends a start
 * frame for the cumulative-read id, and on that notification sends a read request. On the reply it
 * sends a stop frame, then decodes and checksum-checks six payload bytes. The callbacks pass their
 * result back only through the shared _cumulative field, which ExecuteAsync reads once the outer
 * awaited write has returned. Listeners are notified only when a value was stored. A command error
 * with code 308 yields an empty cumulative object instead of no result.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    internal class ReadCumulativeProcessor : LvdauProcessor<object, PumpSensorCumulative, IReadCumulativeListener>
    {
        /// <summary>
        /// Written only by OnResponseAsync after a checksum match or by HandleCommandError on code
        /// 308; if neither happens, ExecuteAsync returns null and dispatches nothing.
        /// </summary>
        private PumpSensorCumulative _cumulative;

        public ReadCumulativeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<PumpSensorCumulative> ExecuteAsync(object data)
        {
            var startRequest = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.CumulativeRead, 0x00);

            await Transporter.WriteAndListenSingleNotifyAsync(startRequest, OnReadyAsync, this, 5);

            if (_cumulative != null)
            {
                Listeners.DispatchEvents(l =>
                {
                    l.OnCumulativeRead(_cumulative);
                });
            }

            return _cumulative;
        }

        /// <summary>
        /// Runs on the start-frame notification and nests the read request inside it, so the
        /// response handler finishes before the outer write in ExecuteAsync completes.
        /// </summary>
        private async Task<bool> OnReadyAsync(byte[] data)
        {
            var getResponse = SmartSensorRequestFactory.BuildRequestFrame((byte) CommandOperation.Read, FrameProcessedId.CumulativeRead);
            await Transporter.WriteAndListenSingleNotifyAsync(getResponse, OnResponseAsync, this, 3);
            return false;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {
            // Stop is written before any decoding, so it goes out whether the checksum passes or
            // fails.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            // Drops the first three notification bytes and keeps six: two 16-bit counters followed
            // by their two-byte CRC, the layout BuildCumulative expects.
            var realData = data.Skip(3).Take(6).ToArray();

            // Resolves to PumpSensor.Utils.SensorUtils and covers only the four counter bytes,
            // because bytes four and five are the CRC being compared.
            var computedChecksum = Utils.SensorUtils.ComputeChecksum(realData.Take(4).ToArray());
            var cumulative = PumpSensorDecoder.BuildCumulative(realData);

            if (computedChecksum == cumulative.Crc)
            {
                _cumulative = cumulative;
            }
            else
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Generic) { Code = ErrorLvdau.ChecksumFailed });
            }

            return false;
        }

        protected override bool HandleCommandError(CommandError commandError, byte[] data)
        {
            // Code 308 counts as handled: a default-constructed cumulative is stored so that
            // ExecuteAsync still returns and dispatches a value.
            if (commandError.Code == 308)
            {
                _cumulative = new PumpSensorCumulative();
                return true;
            }

            return false;
        }
    }
}
