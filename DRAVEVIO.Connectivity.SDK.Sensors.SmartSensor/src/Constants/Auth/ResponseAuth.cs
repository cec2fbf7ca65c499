/*
 * Authentication response codes: status ack (0x0) or nack (0x1), then a reason; ack and nack
 * reasons share values, so read a reason against its status.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Auth
{
    internal class ResponseAuth
    {
        internal const byte StatusAck = 0x0;
        internal const byte StatusNack = 0x1;

        internal const byte AckReasonSuccess = 0x1;
        internal const byte AckReasonAid = 0x2;

        internal const byte NackReasonVerifyFail = 0x1;
        internal const byte NackReasonFlashWrite = 0x2;
        internal const byte NackReasonInactive = 0x3;
    }
}
