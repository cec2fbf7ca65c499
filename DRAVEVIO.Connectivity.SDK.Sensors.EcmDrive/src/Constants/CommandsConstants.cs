/*
 * Holds the byte values that frame ECM drive commands: single start, reply and stop bytes, a
 * two-byte address, and two-byte command and sub-command codes.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants
{
    internal class CommandsConstants
    {

        internal static readonly byte Start = 0x24;
        internal static readonly byte Reply = 0x25;
        internal static readonly byte Stop = 0x0D;
        internal static readonly byte[] Address = {0x35, 0x35};
        internal static readonly byte[] ReadMeasurementsNumberCommand = {0x44, 0x32};
        internal static readonly byte[] ReadMeasurementsCommand = {0x44, 0x33};
        internal static readonly byte[] ReadNameplateCommand = {0x44, 0x30};
        internal static readonly byte[] RtcOperationCommand = {0x44, 0x31};
        internal static readonly byte[] WriteRtcSubCommand = {0x30, 0x31};
    }
}
