/*
 * Describes how one asset property is entered, as plain settable fields; fixed choices sit in
 * availableValues and suggestions in suggestedValues, and each suggestion carries values for
 * related properties.
 */
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// How an asset property is entered: its type, control, validation, fixed and suggested values.
    /// </summary>
    public class PackageDropAssetPropertyDTO : BaseDTO
    {
        public string assetPropertyDescription { get; set; }

        public int assetPropertySequenceNr { get; set; }

        public bool isMandatory { get; set; }

        public string assetPropertyDataType { get; set; }

        public string assetPropertyControlType { get; set; }

        public bool isEnabled { get; set; }

        /// <summary>
        /// The name is a separate string, and this class does not tie it to measurementUnitGroup.
        /// </summary>
        public string measurementUnitGroupName { get; set; }

        /// <summary>
        /// Entries have a nullable id, so a choice can carry only its value.
        /// </summary>
        public List<AssetPropertyIdentifierValueDTO> availableValues { get; set; }

        public string assetPropertyType { get; set; }

        public string assetPropertyName { get; set; }

        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }

        /// <summary>
        /// Each suggested value is typed object, so its type is not fixed here.
        /// </summary>
        public List<AssetPropertySuggestedValueDTO> suggestedValues { get; set; }

        public int assetPropertyPrecision { get; set; }

        public List<string> assetPropertyGroups { get; set; }

        public string validationExpression { get; set; }

        public string validationDescription { get; set; }
    }
}
