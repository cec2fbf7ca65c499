/*
 * Firmware states with explicit values, from Undefined at 0 to Deleted at 5.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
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
