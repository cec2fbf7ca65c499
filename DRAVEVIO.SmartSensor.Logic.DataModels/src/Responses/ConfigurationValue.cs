/*
 * Pairs an AppConfigKey with a value of any type, so callers must cast Value.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using Enums;

    public class ConfigurationValue
    {
        public AppConfigKey Type { get; set; }

        public object Value { get; set; }
    }
}
