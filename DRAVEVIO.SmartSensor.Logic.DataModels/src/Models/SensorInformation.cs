/*
 * Carries a sensor's authentication ID and pass key, device ID, firmware version and its sensor
 * and asset type pair.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Models
{
    public class SensorInformation : ISensorInformation
    {
        public string AuthenticationID { get; set; }
        public string AuthenticationPassKey { get; set; }
        public string DeviceID { get; set; }
        public SensorTypeKey SensorTypeKey { get; set; }
        public string FirmwareVersion { get; set; }
    }
}
