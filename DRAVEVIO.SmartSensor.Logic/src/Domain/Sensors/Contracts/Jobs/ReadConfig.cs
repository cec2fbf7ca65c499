/*
 * Defines the contract for reading a sensor's configuration. The parameter adds nothing to the
 * base, and support can be checked per sensor type and firmware version. The callback receives
 * status text during the run and a Result holding SensorConfigData at the end.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Describes a job for reading the config
    /// </summary>
    public static class ReadConfig
    {
        public class Parameter : SdkJobParameterBase { }

        public class Result
        {
            public SensorConfigData SensorConfig { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnStatusChanged(string status);
            void OnEnd(bool isSuccessful, string message, ReadConfig.Result result);
        }
    }
}
