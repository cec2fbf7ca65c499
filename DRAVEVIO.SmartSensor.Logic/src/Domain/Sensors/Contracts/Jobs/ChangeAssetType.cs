/*
 * Defines the contract for a job that sets a sensor's asset type, with a parameter carrying the
 * new type and a callback reporting success with a message.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public static class ChangeAssetType
    {
        public class Parameter : SdkJobParameterBase
        {
            public AssetTypeId AssetType { get; set; }

            /// <summary>
            /// Hides the base settable flag with a read-only true. Marking it obsolete as an error
            /// makes any use through this type fail to compile, while code holding the base type
            /// still reaches the base property.
            /// </summary>
            [System.Obsolete("AutoConnectionClose must be true for ChangeAssetType since sensor reboots after changing asset type", true)]
            new public bool AutoConnectionClose => true;
        }

        public interface ISdkJob : ISdkJob<Parameter, ICallback> { }

        public interface ICallback : ISdkJobCallback
        {
            void OnJobEnd(bool isSuccessful, string message);
        }
    }
}
