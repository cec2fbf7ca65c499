using DRAVEVIO.DataTransferObjects.Measurement;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// Adds the display metadata a response needs on top of the request's property type.
    /// </summary>
    public abstract class AssetPropertyBaseResponseDTO : AssetPropertyBaseRequestDTO
    {
        /// <summary>
        /// Represents asset property name
        /// </summary>
        public string assetPropertyName { get; set; }

        /// <summary>
        /// Specify which precision should be used for the current Asset Property
        /// </summary>
        public int assetPropertyPrecision { get; set; }

        /// <summary>
        /// Represents the Unit group based on asset property precision.
        /// </summary>
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }

        /// <summary>
        /// Represents the order of the AC properties to appear in Measurement Charts
        /// </summary>
        public int assetPropertySequenceNr { get; set; }
    }
}
