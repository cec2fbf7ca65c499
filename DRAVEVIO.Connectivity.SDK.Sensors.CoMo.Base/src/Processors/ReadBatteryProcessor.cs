using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Processor class for Reading the Battery value on a CoMo
    /// </summary>
    class ReadBatteryProcessor : CoMoProcessor<object, Single, IReadBatteryListener>
    {
        private Single _batteryVoltage;

        public ReadBatteryProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            // -1 is the value returned when no valid reply arrives.
            _batteryVoltage = -1;
        }

        override protected async Task<Single> ExecuteAsync(object data)
        {
            // Type 4 with subtype 0 asks for the battery value.
            var readRequest = CoMoRequestFactory.BuildReadRequest(4, 0);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, readRequest, OnDataReceivedAsync, this);

            return _batteryVoltage;
        }

        /// <summary>
        /// Method triggered when data is received from the monitoring point. It handles the header and builds
        /// the result from the reveived payload.
        /// </summary>
        /// <param name="header">Information about this data received</param>
        /// <param name="payload">The actual payload data</param>
        /// <returns>
        /// A completed task with the value false
        /// </returns>
        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The voltage must be exactly 2 bytes. Any other length raises an InvalidResponse
            // error and leaves _batteryVoltage unchanged.
            if (payload.Length != 2)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse, CoMoErrorCode.NoError));
                return Task.FromResult(false);
            }

            // The length is checked before the header, so a bad length is reported as
            // InvalidResponse even when the header carries an error.
            HandleHeaderErrors(header, 0, true);

            _batteryVoltage = CoMoDecoder.BuildBatteryVoltage(payload);
            Listeners.DispatchEvents((p) => p.OnBatteryRead(_batteryVoltage));
            return Task.FromResult(false);
        }
    }
}
