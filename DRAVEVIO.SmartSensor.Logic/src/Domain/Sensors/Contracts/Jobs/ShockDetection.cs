/*
 * Defines the contract for a shock-detection check run against a given firmware version. Its
 * Result pairs the shock-detection feature with a ResultStatus.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class ShockDetection
    {
        /// <summary>
        /// The explicit values fix each member's number, so stored or sent values keep their
        /// meaning if members are reordered. NotSupported is 0, so a Result whose Status is never
        /// set reads as NotSupported.
        /// </summary>
        public enum ResultStatus
        {
            NotSupported = 0,
            DamageDetected = 1,
            NoDamage = 2,
            Error = 3
        }

        public class Parameter : SdkJobParameterBase
        {
            public string FirmwareVersion { get; set; }
        }

        public class Result
        {
            public SensorFeatureRequest ShockDetectionFeature { get; set; }
            public ResultStatus Status { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }
    }
}
