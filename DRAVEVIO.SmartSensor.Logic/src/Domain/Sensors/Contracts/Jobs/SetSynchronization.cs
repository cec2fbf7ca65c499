/*
 * Defines the contract for turning synchronization on or off for a sensor. The parameter names a
 * master sensor by MAC and by identifier. The callback's end call carries a Result with the
 * synchronization feature as a SensorFeatureRequest, and support can be checked per sensor type
 * and firmware version.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class SetSynchronization
    {
        public class Parameter : SdkJobParameterBase
        {
            public bool Enable { get; set; }
            public string MasterSensorMAC { get; set; }
            public string MasterSensorIdentifier { get; set; }
        }

        public class Result
        {
            public SensorFeatureRequest SynchronizationFeature { get; set; }
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message, Result result);
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);
        }
    }
}
