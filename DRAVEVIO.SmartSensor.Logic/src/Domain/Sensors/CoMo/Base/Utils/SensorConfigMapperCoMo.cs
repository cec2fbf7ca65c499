/*
 * Converts between the SDK's CoMo tag configuration and the app's generic sensor config. The trend
 * interval is carried as a TimeSpan on the app side and as seconds on the tag config.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using System;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils
{
    public class SensorConfigMapperCoMo : ISensorConfigMapper<CoMoTagConfig>
    {
        public SensorConfigData Map(CoMoTagConfig sensorConfigData)
        {
            return new SensorConfigData()
            {
                MeasurementInterval = TimeSpan.FromSeconds(sensorConfigData.TrendInterval),

                SensorData = sensorConfigData
            };
        }

        public CoMoTagConfig Map(SensorConfigData sensorConfigData)
        {
            // Gives null when the input is null or its SensorData is not a CoMoTagConfig;
            // otherwise it updates that same object in place.
            var config = sensorConfigData?.SensorData as CoMoTagConfig;

            if (config != null)
            {
                // The ushort cast drops fractions, so 90.7 s becomes 90, and values above 65535 do
                // not fit.
                config.TrendInterval = (ushort)sensorConfigData.MeasurementInterval.TotalSeconds;
            }

            return config;
        }
    }
}
