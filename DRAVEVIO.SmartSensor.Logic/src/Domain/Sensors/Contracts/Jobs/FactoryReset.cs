/*
 * Defines the contract for a reset job that performs one of two resets, FactoryReset or
 * TrendReset, chosen through ResetType in the parameter. The job interface lets callers check
 * support per sensor type and firmware version (asynchronously) and per reset type (synchronously)
 * before running it.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class FactoryReset
    {
        public enum ResetType
        {
            FactoryReset, TrendReset
        }

        public class Parameter : SdkJobParameterBase
        {
            public ResetType ResetType { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback>
        {
            Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion);
            bool IsResetTypeSupported(ResetType resetType);
        }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
