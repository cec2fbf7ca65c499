/*
 * Contract for the self-test job: Parameter says whether to start a new test and carries a
 * firmware version, and OnJobEnd returns the outcome as a SensorFeatureRequest wrapped in Result.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Runs or reads a sensor self-test; TriggerNewTest chooses starting a new test.
    /// </summary>
    public static class SelfTest
    {
        public class Parameter : SdkJobParameterBase
        {
            public bool TriggerNewTest { get; set; }
            /// <summary>
            /// Supplied by the caller rather than read by this job, as in ShockDetection and
            /// WriteNameplate.
            /// </summary>
            public string FirmwareVersion { get; set; }
        }

        public class Result
        {
            public SensorFeatureRequest SelfTestFeature { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }
    }
}
