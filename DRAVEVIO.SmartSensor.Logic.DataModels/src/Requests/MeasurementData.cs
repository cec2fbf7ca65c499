using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// One upload of sensor measurements for an asset: a set of cumulative values plus a series of
    /// trend samples.
    /// </summary>
    public class MeasurementData
    {
        /// <summary>
        /// Gets or sets the unique id.
        /// </summary>
        /// <value>
        /// The unique id.
        /// </value>
        public string UniqueID { get; set; }

        /// <summary>
        /// Gets or sets the asset ID.
        /// </summary>
        /// <value>
        /// The asset ID.
        /// </value>
        public int AssetID { get; set; }

        /// <summary>
        /// Gets or sets the asset unique ID.
        /// </summary>
        /// <value>
        /// The asset unique ID.
        /// </value>
        public string AssetUniqueID { get; set; }

        /// <summary>
        /// Gets or sets the measurement taken on.
        /// </summary>
        /// <value>
        /// The measurement taken on.
        /// </value>
        public DateTime MeasurementTakenOn { get; set; }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        /// <value>
        /// The firmware version.
        /// </value>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        /// <value>
        /// The application version.
        /// </value>
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Gets or sets the cumulative data.
        /// </summary>
        /// <value>
        /// The cumulative data.
        /// </value>
        public IList<MeasurementDataField> CumulativeData { get; set; }

        /// <summary>
        /// Gets or sets the trend data.
        /// </summary>
        /// <value>
        /// The trend data.
        /// </value>
        public IList<MeasurementTrendData> TrendData { get; set; }
    }

    /// <summary>
    /// A single measured value keyed by its measurement type code; the value is kept as text.
    /// </summary>
    public class MeasurementDataField
    {
        public string MeasurementTypeCode { get; set; }

        public string Value { get; set; }
    }
}
