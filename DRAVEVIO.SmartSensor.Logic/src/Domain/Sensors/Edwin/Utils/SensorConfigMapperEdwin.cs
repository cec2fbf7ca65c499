/*
 * Maps Edwin settings to the generic sensor configuration and back, converting the measurement
 * interval between a count of seconds in MeasFreq and a TimeSpan. The original settings object
 * travels in SensorData, so the reverse map writes the interval into that same object.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class SensorConfigMapperEdwin : ISensorConfigMapper<EdwinSettings>
    {
        public SensorConfigData Map(EdwinSettings edwinSettings)
        {
            return new SensorConfigData()
            {
                MeasurementInterval = TimeSpan.FromSeconds(edwinSettings.MeasFreq),
                SensorData = edwinSettings,
            };
        }

        public EdwinSettings Map(SensorConfigData sensorConfigData)
        {
            var edwinSettings = sensorConfigData?.SensorData as EdwinSettings;

            if (edwinSettings != null)
            {
                // The cast drops fractions, so 90.7 seconds is stored as 90. A null config, or
                // SensorData that is not EdwinSettings, returns null.
                edwinSettings.MeasFreq = (ushort)sensorConfigData.MeasurementInterval.TotalSeconds;
            }

            return edwinSettings;
        }
    }
}
