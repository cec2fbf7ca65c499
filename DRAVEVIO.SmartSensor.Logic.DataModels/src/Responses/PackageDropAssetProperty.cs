/*
 * Describes one asset property definition: its control and data types, whether it is mandatory or
 * enabled, and its unit group, precision and groups. It also carries its available and suggested
 * values and its validation text.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System.Collections.Generic;

    public class PackageDropAssetProperty
    {
        public string AssetPropertyDescription { get; set; }

        public int AssetPropertySequenceNr { get; set; }

        public bool IsMandatory { get; set; }

        public string AssetPropertyDataType { get; set; }

        public string AssetPropertyControlType { get; set; }

        public bool IsEnabled { get; set; }

        public string MeasurementUnitGroupName { get; set; }

        /// <summary>
        /// Holds id and text pairs. SuggestedValues instead holds values of any type, each with
        /// related property requests.
        /// </summary>
        public List<AssetPropertyIdentifierValue> AvailableValues { get; set; }

        public string AssetPropertyType { get; set; }

        public string AssetPropertyName { get; set; }

        public MeasurementUnitGroup MeasurementUnitGroup { get; set; }

        public List<AssetPropertySuggestedValue> SuggestedValues { get; set; }

        public int AssetPropertyPrecision { get; set; }

        public List<string> AssetPropertyGroups { get; set; }

        /// <summary>
        /// The validation rule and its description are plain strings, and this class does not apply
        /// them.
        /// </summary>
        public string ValidationExpression { get; set; }

        public string ValidationDescription { get; set; }
    }
}
