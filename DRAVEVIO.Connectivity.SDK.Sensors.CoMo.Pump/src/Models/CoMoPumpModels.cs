/*
 * Enumerations used by the pump nameplate fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public enum PumpType
    {
        VortexPump,
        ChannelPump
    }

    public enum SpeedControlType
    {
        Variable,
        Fixed
    }
}
