/*
 * Contract for retrieving raw data: no extra parameters, status text and integer progress
 * percentages during the run, and a SensorFeatureRequest holding the data in OnJobEnd.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Retrieves raw sensor data, reporting progress as a percentage.
    /// </summary>
    public static class RetrieveRawData
    {
        public class Parameter : SdkJobParameterBase { }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);
            void OnReadRawDataProgress(int percentage);
            /// <summary>
            /// The data comes back as a SensorFeatureRequest, the same type LoadMeasurements uses
            /// for its battery and self-test readings.
            /// </summary>
            void OnJobEnd(bool isSuccessful, string message, SensorFeatureRequest result);
        }
    }
}
