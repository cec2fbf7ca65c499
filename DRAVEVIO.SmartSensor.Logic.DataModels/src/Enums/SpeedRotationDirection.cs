/*
 * Clockwise is 0, so an unset direction reads as Clockwise.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum SpeedRotationDirection
    {
        Clockwise = 0,
        CounterClockwise = 1
    }
}
