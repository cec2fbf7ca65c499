/*
 * Marks a sensor status change as an entry, an update or an exit.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public enum SensorStautusChangeType
    {
        Enters,
        Update,
        Exits
    }
}
