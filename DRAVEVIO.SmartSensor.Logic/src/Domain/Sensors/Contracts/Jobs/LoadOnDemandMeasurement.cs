/*
 * Contract for an on-demand measurement job: it needs no parameters beyond the base, reports
 * status text through OnStatusChanged and delivers the success flag, Result and message together
 * in OnJobEnd.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Triggers and loads a single on-demand measurement.
    /// </summary>
    public static class LoadOnDemandMeasurement
    {
        public class Parameter : SdkJobParameterBase { }

        public class Result
        {
            public MeasurementData MeasurementData { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// The Result arrives in the end call itself rather than through a separate result
            /// callback.
            /// </summary>
            void OnJobEnd(bool isSuccessful, LoadOnDemandMeasurement.Result result, string message);
            void OnStatusChanged(string status);
        }
    }
}
