using System;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The AssetResetRequestDTO class defines the data transfer object to reset the asset properties
    /// </summary>
    public class AssetResetRequestDTO : BaseDTO
    {
        /// <summary>
        /// Determines whether to reset the sensor too or not. If set true than measurement values and other sensor specific properties
        /// are removed from the database after execution of the API method.
        /// </summary>
        public bool resetSensor { get; set; }

        /// <summary>
        /// Specify a point of time that resets the measurements already collected for this asset from the sensor before this time will not be accumulated for the statistics.
        /// The cumulative values of any measurement having the flag "IsCumulative" set to true are resetted.
        /// </summary>
        public DateTime? resetTimestamp { get; set; }
    }
}
