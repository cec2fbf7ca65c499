/*
 * Reads the sensor's battery voltage in two exchanges over the Bluetooth transporter: a start-raw
 * request whose reply gives a data size, then a request frame whose reply carries the samples.
 * OnReadyAsync sizes a RawDataCollector from the first reply and sends the second request.
 * OnResponseAsync feeds the collector one payload, and OnDoneAsync decodes the voltage, sends the
 * stop frame and notifies listeners. The collector and the voltage are instance fields shared by
 * these callbacks, and ExecuteAsync returns the voltage field once its awaited exchange ends.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    #region

    #endregion

    internal class ReadBatteryProcessor : LvdauProcessor<object, float, IReadBatteryListener>
    {
        private RawDataCollector _rawDataCollector;
        /// <summary>
        /// Not updated when the size reply is zero, so ExecuteAsync then returns whatever the field
        /// already holds, which is 0 on a new instance.
        /// </summary>
        private float _voltage;

        public ReadBatteryProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<float> ExecuteAsync(object data)
        {
            var request = SmartSensorRequestFactory.BuildStartRaw(5, Constants.Lvdau.RawSampling.BatteryVoltage.Sampling);
            await Transporter.WriteAndListenSingleNotifyAsync(request, OnReadyAsync, this, 5);
            return _voltage;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // The payload size comes from bytes 1 and 2 of the ready reply, so the reply must hold
            // at least three bytes.
            var dataSize = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);

            if (dataSize == 0)
            {
                // On a zero size only the EmptyData error is raised: no collector is made and no
                // request frame or stop frame is sent.
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = ErrorLvdau.EmptyData });
            }
            else
            {
                _rawDataCollector = new RawDataCollector(dataSize, Constants.Lvdau.RawSampling.BatteryVoltage);

                var request = SmartSensorRequestFactory.BuildRequestFrame(1, 5);
                await Transporter.WriteAndListenSingleNotifyAsync(request, OnResponseAsync, this, 3);
            }


            return false;
        }


        private async Task<bool> OnResponseAsync(byte[] data)
        {
            // The first three bytes are dropped as a header and the rest is collected, and
            // decoding follows this single response whether or not the collector is full.
            _rawDataCollector.Collect(data.Skip(3).ToArray());
            await OnDoneAsync();
            return false;
        }

        private async Task OnDoneAsync()
        {
            // A null decode result is stored as 0, so the caller and listeners get 0 rather than
            // null.
            _voltage = SmartSensorDecoder.DecodeBatteryVoltage(_rawDataCollector.GetData()) ?? 0;

            // The stop frame is sent before listeners are told the voltage.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            Listeners.DispatchEvents(p => p.OnBatteryRead(_voltage));
        }
    }
}
