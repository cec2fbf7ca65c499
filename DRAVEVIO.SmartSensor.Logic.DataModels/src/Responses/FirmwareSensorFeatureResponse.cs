/*
 * Describes one sensor feature in a firmware by name, data type and key, with enabled and visible
 * flags.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class FirmwareSensorFeatureResponse
    {
        public string FeatureTypeName { get; set; }

        public string FeatureDataType { get; set; }

        public string FeatureTypeKey { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }
    }
}
