/*
 * Wraps one string in a lowercase value property.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels
{
    public class ValueRequest
    {
        public string value { get; set; }
    }
}
