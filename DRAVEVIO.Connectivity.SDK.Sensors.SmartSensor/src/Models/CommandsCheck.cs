namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Response subcommands that carry an error code in the next byte.
    /// </summary>
    internal static class CommandsCheck
    {
        internal const byte RESP_ERROR = 0x01;
        internal const byte RESP_OTAU_ERROR = 0x03;
        internal const byte RESP_LVDAU_ERROR = 0x06;
    }
}
