/*
 * Defines the contract for a job that reads a sensor's firmware version, which the callback
 * receives as a string along with success and a message.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class ReadFirmwareVersion
    {
        public class Parameter : SdkJobParameterBase { }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnEnd( bool isSuccessful, string message, string firmwareVersion);
        }
    }
}
