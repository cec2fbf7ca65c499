/*
 * Contract for reading calibrated data: the job takes no extra parameters, sends status text while
 * running, and passes the SensorCalibratedData inside a Result to OnEnd.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Describes a job for reading the calibrated data
    /// </summary>
    public static class ReadCalibratedData
    {
        public class Parameter : SdkJobParameterBase { }

        public class Result
        {
            public SensorCalibratedData CalibratedData { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);
            /// <summary>
            /// The success flag, message and Result arrive in one call, unlike jobs that report
            /// results through a separate callback.
            /// </summary>
            void OnEnd(bool isSuccessful, string message, Result result);
        }
    }
}
