/*
 * Error raised by the sensor processors: Type gives the kind of failure, and CommandErrorCode
 * carries the sensor's code, which is NoError unless one is supplied.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoError : CommandErrorBase
    {
        public CoMoErrorType Type { get; }
        public CoMoErrorCode CommandErrorCode { get; }

        public CoMoError(CoMoErrorType type, CoMoErrorCode commandErrorCode = CoMoErrorCode.NoError)
        {
            Type = type;
            CommandErrorCode = commandErrorCode;
        }

        public override string ToString()
        {
            return $"Sensor error : Type {Type}, Code {CommandErrorCode}";
        }
    }
}
