/*
 * Pairs a FirmwarePropertyType with a value of any type, which callers must cast.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using Enums;

    public class FirmwarePropertyResponse
    {
        public FirmwarePropertyType PropertyType { get; set; }

        public object PropertyValue { get; set; }
    }
}
