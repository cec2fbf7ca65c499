/*
 * Firmware states numbered 1 to 5, with Undefined at 0 as the default.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum FirmwareState
    {
        Undefined = 0,
        Created = 1,
        Available = 2,
        Online = 3,
        PhasedOut = 4,
        Deleted = 5
    }
}
