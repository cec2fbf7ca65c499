/*
 * Ranges from Close at 1 to Far at 3; 0, the default, is OutOfRange.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum SensorRange
    {
        OutOfRange = 0,
        Close = 1,
        Medium = 2,
        Far = 3
    }
}
