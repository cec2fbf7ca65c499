using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// One trend sample with its creation time, values and start/stop intervals.
    /// </summary>
    public class MeasurementTrendData
    {
        /// <summary>
        /// Gets or sets the unique id.
        /// </summary>
        /// <value>
        /// The unique id.
        /// </value>
        public string UniqueID { get; set; }

        /// <summary>
        /// Gets or sets the measurement created on.
        /// </summary>
        /// <value>
        /// The measurement created on.
        /// </value>
        public DateTime MeasurementCreatedOn { get; set; }

        /// <summary>
        /// Gets or sets the trend values.
        /// </summary>
        /// <value>
        /// The trend values.
        /// </value>
        public IList<MeasurementDataField> TrendValues { get; set; }

        /// <summary>
        /// Gets or sets the start/stop data.
        /// </summary>
        /// <value>
        /// The start/stop data.
        /// </value>
        public IList<AssetStartStopData> StartStopData { get; set; }
    }
}
