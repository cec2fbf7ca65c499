using System;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The AssetMeasurementResponseDTO class defines the data transfer object with properties back to the caller View.
    /// </summary>
    public class AssetMeasurementResponseDTO : BaseDTO
    {
        /// <summary>
        /// Represents measurement type ID
        /// </summary>
        public int measurementTypeID { get; set; }

        /// <summary>
        /// Represents measurement type code
        /// </summary>
        public string measurementTypeCode { get; set; }

        /// <summary>
        /// Represents measurement type name
        /// </summary>
        public string measurementTypeName { get; set; }

        /// <summary>
        /// Represents timestamp
        /// </summary>
        public Nullable<DateTime> timeStamp { get; set; }

        /// <summary>
        /// Represents measurement value
        /// </summary>
        public dynamic measurementValue { get; set; }

        /// <summary>
        /// Represents measurement calibration
        /// </summary>
        public Nullable<double> measurementCalibration { get; set; }

        /// <summary>
        /// Specify whether calibration should be enabled or not for the measurement type
        /// </summary>
        public bool isCalibrationEnabled { get; set; }

        /// <summary>
        /// Represents health status
        /// </summary>
        public HealthStatusDTO healthStatus { get; set; }

        /// <summary>
        /// Represents measurement unit group ID
        /// </summary>
        public int? measurementTypeUnitGroupID { get; set; }

        /// <summary>
        /// Represents measurement unit group name
        /// </summary>
        public string measurementTypeUnitGroupName { get; set; }

        /// <summary>
        /// Specify whether a measurement type can be edited
        /// </summary>
        public bool isEditable { get; set; }

        /// <summary>
        /// Specify whether a measurement type is a health (aggregation) parameter
        /// </summary>
        public bool isHealthParameter { get; set; }

        /// <summary>
        /// Specify whether a measurement type can be visible for a user.
        /// </summary>
        public bool isVisible { get; set; }

        /// <summary>
        /// Specify whether a measurement type is cumulative
        /// </summary>
        public bool isCumulative { get; set; }

        /// <summary>
        /// Specify measurement type unique ID
        /// </summary>
        public string uniqueID { get; set; }  // measurement Type unique id
        
        /// <summary>
        /// Specify measurement type precision
        /// </summary>
        public int measurementTypePrecision { get; set; }
        
        /// <summary>
        /// Specify whether a measurement type data should be validated or not based on health parameters
        /// </summary>
        public bool enableDataValidation { get; set; }

        /// <summary>
        /// Represents quality flag
        /// </summary>
        public QualityFlag qualityFlag { get; set; }

        /// <summary>
        /// Represents measurement type description
        /// </summary>
        public string measurementTypeDescription { get; set; }

        /// <summary>
        /// Represents measurement type sequence number
        /// </summary>
        public int measurementTypeSequenceNo { get; set; }
    }
}
