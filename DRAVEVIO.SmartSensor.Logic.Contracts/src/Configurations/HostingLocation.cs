/*
 * Two hosting regions; Global is value zero and so the default.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Configurations
{
    public enum HostingLocation
    {
        Global,
        China
    }
}
