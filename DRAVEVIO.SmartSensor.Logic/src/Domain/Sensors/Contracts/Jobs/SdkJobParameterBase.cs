using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    /// <summary>
    /// Common options for every sensor job; sensor information comes from the asset when present.
    /// </summary>
    public class SdkJobParameterBase
    {
        /// <summary>
        /// Asset Information.
        /// </summary>
        public AssetExtendedResponse Asset { get; set; }
        /// <summary>
        /// Sensor information used when Asset is null
        /// </summary>
        public ISensorInformation WithoutAsset { get; set; }

        /// <summary>
        /// As sensor information
        /// </summary>
        public ISensorInformation SensorInfo => Asset as ISensorInformation ?? WithoutAsset;

        /// <summary>
        /// Determines if it must close the connection automatically
        /// Defaults to true
        /// </summary>
        public bool AutoConnectionClose { get; set; } = true;

        /// <summary>
        /// Determines if it must show a message for errors
        /// Must be set to false if UI is handling the error
        /// Defaults to true
        /// </summary>
        public bool ShowErrorMessages { get; set; } = true;

        /// <summary>
        /// Determines if the job will call the ICallback with status events
        /// Defaults to true
        /// </summary>
        public bool DispatchStatusEvents { get; set; } = true;
    }
}
