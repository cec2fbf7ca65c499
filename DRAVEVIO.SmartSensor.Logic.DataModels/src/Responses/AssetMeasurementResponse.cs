/*
 * Holds one measurement reading for an asset together with the metadata of its measurement type.
 * Every property is stored in the ObservableDictionary base under a key equal to its name, through
 * Get<T> and Set. Instances make up the Measurements list of AssetExtendedResponse.
 */
using System;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class AssetMeasurementResponse : ObservableDictionary
    {
        /// <summary>
        /// The type is the HealthStatus class from this namespace, not an enum. That class holds an
        /// AssetHealthStatus code and a color string.
        /// </summary>
        public HealthStatus HealthStatus
        {
            get { return Get<HealthStatus>("HealthStatus"); }
            set { Set(value, "HealthStatus"); }
        }

        public bool IsCumulative
        {
            get { return Get<bool>("IsCumulative"); }
            set { Set(value, "IsCumulative"); }
        }

        public bool IsEditable
        {
            get { return Get<bool>("IsEditable"); }
            set { Set(value, "IsEditable"); }
        }

        public bool IsVisible
        {
            get { return Get<bool>("IsVisible"); }
            set { Set(value, "IsVisible"); }
        }

        public bool IsHealthParameter
        {
            get { return Get<bool>("IsHealthParameter"); }
            set { Set(value, "IsHealthParameter"); }
        }

        public string MeasurementTypeCode
        {
            get { return Get<string>("MeasurementTypeCode"); }
            set { Set(value, "MeasurementTypeCode"); }
        }

        public int MeasurementTypeID
        {
            get { return Get<int>("MeasurementTypeID"); }
            set { Set(value, "MeasurementTypeID"); }
        }

        public string MeasurementTypeName
        {
            get { return Get<string>("MeasurementTypeName"); }
            set { Set(value, "MeasurementTypeName"); }
        }

        public int MeasurementTypePrecision
        {
            get { return Get<int>("MeasurementTypePrecision"); }
            set { Set(value, "MeasurementTypePrecision"); }
        }

        /// <summary>
        /// Nullable. The matching name is a separate string, and nothing here keeps the two in
        /// step.
        /// </summary>
        public int? MeasurementTypeUnitGroupID
        {
            get { return Get<int?>("MeasurementTypeUnitGroupID"); }
            set { Set(value, "MeasurementTypeUnitGroupID"); }
        }

        public string MeasurementTypeUnitGroupName
        {
            get { return Get<string>("MeasurementTypeUnitGroupName"); }
            set { Set(value, "MeasurementTypeUnitGroupName"); }
        }

        public int MeasurementTypeSequenceNo
        {
            get { return Get<int>("MeasurementTypeSequenceNo"); }
            set { Set(value, "MeasurementTypeSequenceNo"); }
        }

        /// <summary>
        /// Kept as a string, so applying the precision or parsing the text to a number is left to
        /// the caller.
        /// </summary>
        public string MeasurementValue
        {
            get { return Get<string>("MeasurementValue"); }
            set { Set(value, "MeasurementValue"); }
        }

        /// <summary>
        /// This flag and the nullable MeasurementCalibration are stored independently. The
        /// calibration can be null whether or not the flag is set.
        /// </summary>
        public bool IsCalibrationEnabled
        {
            get { return Get<bool>("IsCalibrationEnabled"); }
            set { Set(value, "IsCalibrationEnabled"); }
        }

        public double? MeasurementCalibration
        {
            get { return Get<double?>("MeasurementCalibration"); }
            set { Set(value, "MeasurementCalibration"); }
        }

        public QualityIndex QualityFlag
        {
            get { return Get<QualityIndex>("QualityFlag"); }
            set { Set(value, "QualityFlag"); }
        }

        public DateTime TimeStamp
        {
            get { return Get<DateTime>("TimeStamp"); }
            set { Set(value, "TimeStamp"); }
        }

        public string UniqueID
        {
            get { return Get<string>("UniqueID"); }
            set { Set(value, "UniqueID"); }
        }
    }
}
