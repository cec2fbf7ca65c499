/*
 * Defines the contract for a job that writes the time to a sensor; the parameter adds nothing and
 * the callback reports success and a message.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class WriteTime
    {
        public class Parameter : SdkJobParameterBase
        {
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
