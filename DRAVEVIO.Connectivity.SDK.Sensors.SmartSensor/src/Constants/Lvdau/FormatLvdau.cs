/*
 * Byte lengths of the status fields in data-ready, response and request messages.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau
{
    internal class FormatLvdau
    {
        internal const int DataReadyStatusBytes = 1;
        internal const int ResponseStatusBytes = 3;
        internal const int RequestStatusBytes = 3;
    }
}
