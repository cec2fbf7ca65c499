/*
 * Defines the contract for an authentication job: its parameter carries a passkey, and its
 * callback reports only success or failure with a message.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class Authenticate
    {
        public class Parameter : SdkJobParameterBase
        {
            public string Passkey { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
