namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// base dto for Sensor
    /// </summary>
    public abstract class SensorBaseDTO : BaseDTO
    {
        /// <summary>
        /// serial identifier of sensor
        /// </summary>
        [Required]
        [Description("Sensor Identifier")]
        public string sensorIdentifier { get; set; }

        /// <summary>
        /// hardware revision information
        /// </summary>
        [Description("Hardware Revision")]
        public string revision { get; set; }

        /// <summary>
        /// hardware variance information
        /// </summary>
        [Description("Hardware Variance")]
        public string variance { get; set; }

        /// <summary>
        /// manufacturing batch on which sensor has been manufactured
        /// </summary>
        [Description("Manufacturing Batch")]
        public string manufacturingBatch { get; set; }

        /// <summary>
        /// base firmware version which is initially loaded on sensor
        /// </summary>
        [Description("Base Firmware Version")]
        public string baseFirmwareVersion { get; set; }

        /// <summary>
        /// Name of the asset this sensor is assoiated to.
        /// </summary>
        [Description("Asset Name")]
        public string assetName { get; set; }
    }
}
