/*
 * Runs a sensor self-test and returns the decoded result. The firmware version is needed first,
 * taken from the request or read with a nested ReadFirmwareProcessor, because it sets the expected
 * payload size and is passed to the decoder. Each notification is then fed to OnResponseAsync,
 * which reassembles fragments in a SelfTestCollector and sets _result only on a checksum match. A
 * stop frame follows, and listeners get either the result or a CommandMismatch error.
 */
using System.Linq;
using System.Threading.Tasks;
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

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class SelfTestProcessor : MaintenanceProcessor<SmartSensorSelfTestRequest, SmartSensorSelfTest,
        ISelfTestListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private SmartSensorSelfTest _result;
        private SelfTestCollector _collector;
        private string _firmwareVersion;

        public SelfTestProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<SmartSensorSelfTest> ExecuteAsync(SmartSensorSelfTestRequest request)
        {
            _result = null;
            // A null request or a null NewTest selects type 0, and only NewTest == true selects 1.
            var type = (byte) ((request?.NewTest ?? false) ? 1 : 0);
            _firmwareVersion = request?.FirmwareVersion ??
                               await _readFirmwareProcessor.ExecuteCommandAsync(null, false);

            // Without a version the payload size is unknown, so the run ends with a
            // ReadFirmwareFail error and a null result.
            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) {Code = ErrorLvdau.ReadFirmwareFail});
                return _result;
            }

            var selfTestSize = Maintenance.GetSelfTestSize(_firmwareVersion);
            _collector = new SelfTestCollector(selfTestSize);

            var request1 = SmartSensorRequestFactory.BuildStartSelfTest(type);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(request1, OnResponseAsync, this, 4);
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            if (_result != null)
            {
                Listeners.DispatchEvents(p => p.OnSelfTestComplete(_result));
            }
            else
            {
                // _result is still null here when collection did not complete or the checksum did
                // not match.
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandMismatch));
            }

            return _result;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            var bytes = data.Skip(1).Take(2).ToArray();
            var fragment = ByteUtils.ToLittleEndian(ByteUtils.ToShort(bytes));
            // This is the low five bits of the first byte, so 0xA3 gives 3. Bytes 1 and 2 hold the
            // fragment index, and the payload starts at byte 3.
            var sequence = (byte) (data[0] & 0x1F);

            // A fragment is accepted only if its index equals the number already collected; any
            // other fragment returns false without being stored.
            if (fragment == _collector.GetCollectCount())
            {
                var remotedData = data.Skip(3).ToArray();
                _collector.Collect(remotedData, sequence);
            }
            else
            {
                return Task.FromResult(false);
            }

            if (_collector.IsComplete())
            {
                var result = SmartSensorDecoder.BuildSelfTest(_collector.GetData(), _firmwareVersion);

                // The checksum covers every assembled byte except the last two, and a mismatch
                // leaves _result null.
                if (SensorUtils.ComputeChecksum(_collector.GetData().Take(_collector.GetData().Length - 2).ToArray()) ==
                    result.Checksum)
                {
                    _result = result;
                }

                return Task.FromResult(false);
            }

            // True only when a fragment was stored and more fragments are still needed.
            return Task.FromResult(true);
        }
    }
}
