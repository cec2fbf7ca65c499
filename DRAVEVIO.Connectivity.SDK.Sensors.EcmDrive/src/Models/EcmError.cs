/*
 * Command error that records which ECM drive check failed: reply header, checksum, address or
 * command. ToString renders it as "Sensor error : Type" followed by the enum name.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    public class EcmError : CommandErrorBase
    {
        public EcmErrorType Type { get; set; }

        public EcmError(EcmErrorType type)
        {
            Type = type;
        }

        public override string ToString()
        {
            return string.Format("Sensor error : Type {0}", Type);
        }
    }

    public enum EcmErrorType
    {
        ReplyHeaderMismatch,
        CheckSumMismatch,
        AddressMismatch,
        CommandMismatch
    }
}
