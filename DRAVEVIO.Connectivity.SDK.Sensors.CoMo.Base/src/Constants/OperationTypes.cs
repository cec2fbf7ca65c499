/*
 * Operation-type byte codes passed into request building, such as RtcType in WriteTimeProcessor;
 * values repeat between the two groups, for example 0x00 for SerialNumber and TagConfig.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    internal class OperationTypes
    {
        internal const byte SerialNumber = 0x00;
        internal const byte MacAddress = 0x01;
        internal const byte BatteryType = 0x04;
        internal const byte RtcType = 0x05;
        internal const byte TagConfig = 0x00;
        internal const byte NameplateType = 0x01;
        internal const byte OpeartingMode = 0x02;
        internal const byte FirmwareType = 0x03;
    }
}
