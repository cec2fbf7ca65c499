/*
 * Writes a weekly power-saving schedule to the sensor one day at a time, sending one request per
 * DayOfWeek value and waiting on a notification after each before moving to the next. Listeners
 * hear of success only after all seven writes have been awaited, and the method then returns true.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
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
    internal class SetPowerSavingConfigProcessor : MaintenanceProcessor<SmartSensorPowerSavingConfig, bool, ISetPowerSavingConfigListener>
    {
        public SetPowerSavingConfigProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorPowerSavingConfig config)
        {
            // Enum.GetValues yields the days in value order, Sunday (0) through Saturday (6), so
            // the sensor receives seven requests, Sunday first.
            var dayList = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>();
            foreach (var dayOfWeek in dayList)
            {
                await WritePowerSavingDayConfig(dayOfWeek, config.WeekConfig[dayOfWeek]);
            }

            Listeners.DispatchEvents(p => p.OnTimeIntervalSetSuccess());
            return true;
        }

        private async Task WritePowerSavingDayConfig(DayOfWeek day, SmartSensorPowerSavingDayConfig dayConfig)
        {
            var req = SmartSensorRequestFactory.BuildSetPowerSavingDayConfig((int)day, dayConfig);
            await Transporter.WriteAndListenSingleNotifyAsync(req, OnAckAsync, this, 0);
        }

        /// <summary>
        /// Ignores the notified bytes, so any reply counts as the acknowledgement.
        /// </summary>
        private Task<bool> OnAckAsync(byte[] data)
        {
            return Task.FromResult(true);
        }
    }
}
