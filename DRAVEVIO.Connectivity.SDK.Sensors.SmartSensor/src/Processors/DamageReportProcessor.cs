using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Maintenance;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    /// <summary>
    /// Reads the damage (shock) report. Frames have the self-test layout: the low 5 bits of byte 0
    /// are the payload length, bytes 1-2 the fragment index and the payload follows from byte 3.
    /// Fragment 0 carries the number of damage records, the next fragments the 10-byte records; a
    /// sensor without damage answers with an error instead.
    /// </summary>
    internal class DamageReportProcessor : MaintenanceProcessor<object, SmartSensorDamageReport, IDamageReportListener>
    {
        private DamageReportCollector _collector;
        private SmartSensorDamageReport _result;
        private int _nextFragment;

        public DamageReportProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<SmartSensorDamageReport> ExecuteAsync(object data)
        {
            var request = SmartSensorRequestFactory.BuildStartDamageReport();
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(request, OnResponseAsync, this, SubcommandMaintenance.SensorTest);
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            if (_result == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandMismatch));
            }
            else if (_result.DamageReport.Any())
            {
                Listeners.DispatchEvents(p => p.OnDamage(_result));
            }
            else
            {
                Listeners.DispatchEvents(p => p.OnNoDamage());
            }

            return _result;
        }

        /// <summary>
        /// A sensor that recorded no damage answers with the error NoDamageReport: an empty report.
        /// </summary>
        protected override bool HandleCommandError(CommandError commandError, byte[] data)
        {
            if (commandError.Code == ErrorMaintenance.NoDamageReport)
            {
                _result = new SmartSensorDamageReport();
                return true;
            }

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            var fragment = ByteUtils.ToLittleEndian(ByteUtils.ToShort(data.Skip(1).Take(2).ToArray()));
            var length = (byte)(data[0] & 0x1F);

            // A lost or repeated fragment ends listening; the report stays unset.
            if (fragment != _nextFragment++)
            {
                return Task.FromResult(false);
            }

            if (_collector == null)
            {
                _collector = new DamageReportCollector(data[3]);
            }
            else
            {
                _collector.Collect(data.Skip(3).ToArray(), length);
            }

            if (_collector.IsComplete())
            {
                _result = SmartSensorDecoder.BuildDamageReport(_collector.GetData(), _collector.DamageCount);
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
