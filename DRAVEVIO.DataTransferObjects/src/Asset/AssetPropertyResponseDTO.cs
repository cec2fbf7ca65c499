using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// Describes the definition of a property, with the rules for editing it, rather than its
    /// value.
    /// </summary>
    public class AssetPropertyResponseDTO : AssetPropertyBaseResponseDTO
    {
        public string assetPropertyDescription { get; set; }

        /// <summary>
        /// Evaluate whether it is mandatory to  set the AC property
        /// </summary>
        public bool isMandatory { get; set; }

        /// <summary>
        /// Represents the AC property data type
        /// </summary>
        public string assetPropertyDataType { get; set; }

        /// <summary>
        /// Represents the type of the control(i.e. widget) to be used to define the AC property value
        /// </summary>
        public string assetPropertyControlType { get; set; }

        /// <summary>
        /// It determines whether or not an asset properties will be enabled on user UI and will be validated on required fields.
        /// </summary>
        public bool isEnabled { get; set; }

        /// <summary>
        /// Represents list of asset property groups passed as comma separated values(i.e. “General”,”Motor” ).
        /// </summary>
        public IList<string> assetPropertyGroups { get; set; }

        /// <summary>
        /// Represents regex expression to validate the user input asset property value.
        /// </summary>
        public string validationExpression { get; set; }

        /// <summary>
        /// Represents brief description of the validation.
        /// </summary>
        public string validationDescription { get; set; }
    }
}
