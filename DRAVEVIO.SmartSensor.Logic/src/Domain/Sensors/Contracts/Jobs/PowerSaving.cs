/*
 * Contract for the power-saving job: Parameter carries a PowerSavingConfig together with a
 * UtcOffset, and ICallback gets a single end call.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Configures power saving; UtcOffset accompanies the configuration.
    /// </summary>
    public static class PowerSaving
    {
        public class Parameter : SdkJobParameterBase
        {
            public int UtcOffset { get; set; }
            public PowerSavingConfig PowerSavingConfig { get; set; }
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            /// <summary>
            /// Gives no result object, so the caller learns only whether the job succeeded and a
            /// message.
            /// </summary>
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
