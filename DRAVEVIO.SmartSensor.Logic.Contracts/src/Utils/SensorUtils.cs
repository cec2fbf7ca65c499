using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    /// <summary>
    /// Sensor values the app derives from what the cloud service reports.
    /// </summary>
    public static class SensorUtils
    {
        /// <summary>
        /// A battery percentage of 0 or less is Unknown (no value reported); above that the level
        /// rises at 10, 40 and 75 percent.
        /// </summary>
        public static BatteryLevel GetBatteryLevelFrom(float batteryPercentage)
        {
            if (batteryPercentage <= 0f)
            {
                return BatteryLevel.Unknown;
            }
            if (batteryPercentage < 10f)
            {
                return BatteryLevel.Empty;
            }
            if (batteryPercentage < 40f)
            {
                return BatteryLevel.Low;
            }
            return batteryPercentage < 75f ? BatteryLevel.Medium : BatteryLevel.Full;
        }

        /// <summary>
        /// The distance class of a received signal strength (RSSI, dBm): 0, which the SDK's
        /// DeviceManager sets on a device that has left, is OutOfRange; -65 and stronger is Close,
        /// down to -80 Medium, weaker Far.
        /// </summary>
        public static SensorRange GetSensorRangeFrom(int signalStrength)
        {
            return signalStrength == 0 ? SensorRange.OutOfRange : signalStrength >= -65 ? SensorRange.Close : signalStrength >= -80 ? SensorRange.Medium : SensorRange.Far;
        }

        /// <summary>
        /// The sensor's authentication id is kept among its properties under the AuthenticationID
        /// key, for every sensor type; null when the sensor has none.
        /// </summary>
        public static string GetAuthenticationId(SensorType sensorType, IEnumerable<SensorPropertyValueResponse> properties)
        {
            return properties?.FirstOrDefault(p => p.PropertyKey == SensorPropertyConstants.AuthenticationID)?.PropertyValue;
        }
    }
}
