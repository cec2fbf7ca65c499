/*
 * Converts SDK tag configuration to and from generic SensorConfigData. The trend interval in
 * seconds becomes a TimeSpan, and the uptime and lifetime counters are copied. The SDK object is
 * kept on SensorData so the reverse Map updates that same instance.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    public class SensorConfigMapperSmartSensor : ISensorConfigMapper<SmartSensorTagConfig>
    {
        public SensorConfigData Map(SmartSensorTagConfig sensorConfigData)
        {
            return new SensorConfigData
            {
                MeasurementInterval = TimeSpan.FromSeconds(sensorConfigData.TrendInterval),
                TagUptimeCount = sensorConfigData.TagUptimeCount,
                TagLifetimeCount = sensorConfigData.TagLifetimeCount,
                SensorData = sensorConfigData
            };
        }

        public SmartSensorTagConfig Map(SensorConfigData sensorConfigData)
        {
            // SensorData must hold a SmartSensorTagConfig; otherwise sensorConfig is null and the
            // next assignment throws.
            var sensorConfig = sensorConfigData?.SensorData as SmartSensorTagConfig;
            // Fractional seconds are dropped by the cast, so an interval of 90.5 seconds is stored
            // as 90.
            sensorConfig.TrendInterval = (ushort)sensorConfigData.MeasurementInterval.TotalSeconds;
            sensorConfig.TagUptimeCount = sensorConfigData.TagUptimeCount;
            sensorConfig.TagLifetimeCount = sensorConfigData.TagLifetimeCount;
            return sensorConfig;
        }
    }
}
