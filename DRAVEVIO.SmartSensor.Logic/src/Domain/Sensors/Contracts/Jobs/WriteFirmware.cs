/*
 * Contract for writing firmware: Parameter carries the firmware content as a string, and ICallback
 * receives integer progress, State values and finally the success flag with a message.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Writes firmware; progress and state changes are reported before OnJobEnd.
    /// </summary>
    public static class WriteFirmware
    {
        public class Parameter : SdkJobParameterBase
        {
            public string FirmwareContent { get; set; }
        }

        /// <summary>
        /// Steps reported through OnJobFirmwareUpdateStateChanged; with no explicit values they
        /// number 0 to 3 in declaration order.
        /// </summary>
        public enum State
        {
            Connecting, Flushing, Verifing, Updating
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobFirmwareUpdateProgress(int percentage);
            void OnJobFirmwareUpdateStateChanged(State state);
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
