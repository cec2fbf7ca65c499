/*
 * Reads a pump sensor's nameplate over Bluetooth in two stages. ExecuteAsync first gets the
 * firmware version, either from the request or from a ReadFirmwareProcessor, and then sends a
 * start frame whose first notification runs OnReadyAsync. OnReadyAsync sizes a ByteArrayCollector
 * from that firmware version and requests the data. Each later notification goes to
 * OnResponseAsync until the collector is full and its bytes are decoded into _nameplate.
 * HandleCommandError turns two specific error codes into a placeholder nameplate flagged
 * NoNameplateSet. ExecuteAsync and the callbacks share state only through the instance fields, so
 * the firmware version must be set before the callbacks run.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using Errors = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Errors;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    internal class ReadNameplateProcessor : LvdauProcessor<PumpSensorNameplateReadRequest, PumpSensorNameplate, IReadNameplateListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        /// <summary>
        /// Set by HandleCommandError when the sensor reports no usable nameplate; ExecuteAsync uses
        /// it to choose OnNoNameplateSet instead of OnNameplateRead.
        /// </summary>
        private bool _noNameplateSet;
        private PumpSensorNameplate _nameplate;
        /// <summary>
        /// Created again in OnReadyAsync for each exchange, sized from
        /// SensorParameters.GetNameplateSize for the current firmware version.
        /// </summary>
        private ByteArrayCollector _collector;
        private string _firmwareVersion;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<PumpSensorNameplate> ExecuteAsync(PumpSensorNameplateReadRequest request)
        {
            //Read firmware in order to know the response size and to build correct nameplate object for response
            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync(null);
            // Without a firmware version the expected response size is unknown, so no request is
            // sent and a communication error with ReadFirmwareVersionError is raised instead.
            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommunicationError) { Code = Errors.ReadFirmwareVersionError});
            }
            else
            {
                var requestFrame = SmartSensorRequestFactory.BuildStartProcessed((byte)Commands.Nameplate, 0);
                await Transporter.WriteAndListenSingleNotifyAsync(requestFrame, OnReadyAsync, this, 5);

                //if no nameplate set was received, nameplate object was never set, so we skip event dispatching
                if (_nameplate != null)
                {
                    if(!_noNameplateSet)
                        Listeners.DispatchEvents(p => p.OnNameplateRead(_nameplate));
                    else
                        Listeners.DispatchEvents(p => p.OnNoNameplateSet(_nameplate));
                }   
            }

            return _nameplate;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // The notification contents are not inspected here; the expected byte count comes only
            // from the firmware version.
            _collector = new ByteArrayCollector(SensorParameters.GetNameplateSize(_firmwareVersion));
            var requestFrame = SmartSensorRequestFactory.BuildRequestFrame(2, (byte) Commands.Nameplate);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(requestFrame, OnResponseAsync, this, 3);
            // Returns false after the awaited data exchange has finished; the return value never
            // depends on the notification.
            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            // The first three bytes of each notification are skipped as header, so a 20-byte
            // notification adds 17 payload bytes.
            _collector.Collect(data.Skip(3).ToArray());
            // Returning true keeps the transport listening for more chunks until the collector
            // holds every expected byte.
            if (!_collector.IsComplete())
                return Task.FromResult(true);

            // Decoding depends on the firmware, so the same version that sized the collector is
            // passed in.
            _nameplate = PumpSensorDecoder.BuildNameplate(_collector.GetData(), _firmwareVersion);

            return Task.FromResult(false);
        }

        protected override bool HandleCommandError(CommandError commandError, byte[] data)
        {
            // These two codes mean there is no nameplate rather than a failed read. A nameplate
            // carrying NoNameplateSet and the firmware version is built so that ExecuteAsync can
            // dispatch OnNoNameplateSet, and true is returned. Any other code returns false.
            if (commandError.Code == Errors.Nameplate.NameplateNotApplicableError ||
                commandError.Code == Errors.Nameplate.NameplateMemoryError)
            {
                _noNameplateSet = true;
                _nameplate = new PumpSensorNameplate
                {
                    NoNameplateSet = true,
                    FirmwareVersion = _firmwareVersion
                };
                return true;
            }

            return false;
        }
    }
}
