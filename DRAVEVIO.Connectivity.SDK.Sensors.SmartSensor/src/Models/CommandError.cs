using DRAVEVIO.Connectivity.SDK.Core.Connection;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Smart Sensor command error.</para>
    /// </summary>
    public class CommandError : CommandErrorBase
    {
        /// <summary>
        /// Code starts at -1, meaning no code has been set yet.
        /// </summary>
        public CommandError(CommandErrorType type)
        {
            Type = type;
            Code = -1;
        }

        /// <summary>
        ///     <para>Gets the error type.</para>
        /// </summary>
        public CommandErrorType Type { get; }

        /// <summary>
        ///     <para>Gets or sets the error code.</para>
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// Raw byte reported by the sensor. It is internal but still appears in ToString.
        /// </summary>
        internal byte SensorValue { get; set; }

        public override string ToString()
            => string.Format("Sensor error : Type {0}, Code {1}, SensorValue {2}", Type, Code, SensorValue);
    }
}
