/*
 * Contract for writing calibration: the caller passes a measured current, the job reports status
 * text, and OnEnd returns the resulting SensorCalibratedData.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Describes a job for writting the calibrated data
    /// </summary>
    public static class WriteCalibratedData
    {
        public class Parameter : SdkJobParameterBase
        {
            /// <summary>
            /// Supplied by the caller; the contract fixes only its float type, not a unit or range.
            /// </summary>
            public float MeasuredCurrent { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);
            void OnEnd(bool isSuccessful, string message, SensorCalibratedData calibratedData);
        }
    }
}
