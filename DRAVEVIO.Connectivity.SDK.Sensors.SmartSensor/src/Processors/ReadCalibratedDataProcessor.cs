/*
 * Asks the sensor for its stored calibration and reports it both to listeners and to the caller.
 * ExecuteAsync sends a start-processed request, and OnResponseAsync decodes the reply payload into
 * _data and sends the stop frame. HandleCommandError turns error code 320 into an empty result
 * flagged as not set. After the exchange, ExecuteAsync picks the listener event from those two
 * fields.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    #region

    #endregion

    internal class ReadCalibratedDataProcessor : LvdauProcessor<object, SmartSensorCalibratedData, IReadCalibratedDataListener>
    {
        private bool _noCalibratedData;
        private SmartSensorCalibratedData _data;

        public ReadCalibratedDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<SmartSensorCalibratedData> ExecuteAsync(object data)
        {
            var request = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.ReadCalibratedData, 0f);
            await Transporter.WriteAndListenSingleNotifyAsync(request, OnResponseAsync, this, 3);

            // When neither a response nor error 320 has set _data, no listener event is dispatched
            // and null is returned.
            if (_data != null)
            {
                if (!_noCalibratedData)
                {
                    Listeners.DispatchEvents(p => p.OnCalibratedDataRead(_data));
                }
                else
                {
                    Listeners.DispatchEvents(p => p.OnCalibratedDataNotSet());
                }
            }

            return _data;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {
            // The calibration payload starts after a three-byte header.
            _data = SmartSensorDecoder.BuildCalibratedData(data.Skip(3).ToArray());

            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            return false;
        }

        protected override bool HandleCommandError(CommandError commandError, byte[] data)
        {
            // Code 320 is the only error handled here. It leaves a non-null empty object with the
            // flag set, so ExecuteAsync, checking afterwards, dispatches OnCalibratedDataNotSet
            // instead of OnCalibratedDataRead. Any other code returns false.
            if (commandError.Code == 320)
            {
                _noCalibratedData = true;
                _data = new SmartSensorCalibratedData();
                return true;
            }
            return false;
        }
    }
}
