/*
 * Contract for writing a nameplate: Parameter carries the NameplateData with a firmware version,
 * and OnJobEnd reports only success and a message, with no result or status callbacks.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Describes a job for writing the sensor's nameplate
    /// </summary>
    public static class WriteNameplate
    {
        public class Parameter : SdkJobParameterBase
        {
            public NameplateData Nameplate { get; set; }
            public string FirmwareVersion { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd( bool isSuccessful, string message);
        }
    }
}
