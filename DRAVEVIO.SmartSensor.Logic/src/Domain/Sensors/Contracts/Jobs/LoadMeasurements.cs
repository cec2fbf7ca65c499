/*
 * Declares the contract for a measurement-loading job: the caller fills Parameter, starts the job
 * through ISdkJob and receives status, results and feature readings through ICallback. Results
 * come as a Result holding measurements, nameplate and firmware version, while battery, self-test
 * and fault-detection readings each arrive as their own SensorFeatureRequest.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Describes a job for loading the sensor measurements
    /// </summary>
    public static class LoadMeasurements
    {
        public class Parameter : SdkJobParameterBase
        {
            public bool SelfTestRequest { get; set; }

            /// <summary>
            /// Seconds since epoch of the last loaded measurement; only newer records are
            /// requested.
            /// </summary>
            public int LastMeasurementTimestamp { get; set; }

            public bool MeasurementOnDemand { get; set; }

            /// <summary>
            /// A nameplate handed to the job together with the request.
            /// </summary>
            public NameplateData NameplateToBeRestored { get; set; }
        }

        public class Result
        {
            public MeasurementData MeasurementData { get; set; }
            public NameplateData Nameplate { get; set; }
            public string FirmwareVersion { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobStatusChanged(string status);
            void OnJobEnd(bool isSuccessful, string message);
            void OnJobResult(LoadMeasurements.Result result);

            /// <summary>
            /// Takes the same Result type as OnJobResult; a separate method lets the callback
            /// handle this outcome on its own path.
            /// </summary>
            void OnJobResultUpToDate(LoadMeasurements.Result result);

            void OnBatteryRead(SensorFeatureRequest batteryFeature);

            void OnSelfTestComplete(SensorFeatureRequest selfTestFeature);

            void OnFaultDetectionConfigured(SensorFeatureRequest faultDetectionConfigFeature);
        }
    }
}
