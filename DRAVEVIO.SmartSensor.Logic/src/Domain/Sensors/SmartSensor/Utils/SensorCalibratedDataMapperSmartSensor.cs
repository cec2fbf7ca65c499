/*
 * Maps calibrated data between the SDK's SmartSensorCalibratedData and the app's
 * SensorCalibratedData. The app model keeps the SDK object in SensorData, so the reverse mapping
 * can return that object.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    public class SensorCalibratedDataMapperSmartSensor : ISensorCalibratedDataMapper<SmartSensorCalibratedData>
    {
        public SensorCalibratedData Map(SmartSensorCalibratedData calibratedData)
        {
            return new SensorCalibratedData
            {
                MeasuredCurrent = calibratedData.MeasuredCurrent,
                CalibratedSpeed = calibratedData.CalibratedSpeed,
                SensorData = calibratedData
            };
        }

        public SmartSensorCalibratedData Map(SensorCalibratedData calibratedData)
        {
            // Writes the current and speed values, which may have been edited, back onto the
            // stored SDK object and returns that same instance rather than a new one.
            var smartSensorCalibratedData = (calibratedData?.SensorData as SmartSensorCalibratedData);
            smartSensorCalibratedData.MeasuredCurrent = calibratedData.MeasuredCurrent;
            smartSensorCalibratedData.CalibratedSpeed = calibratedData.CalibratedSpeed;
            return smartSensorCalibratedData;
        }
    }
}
