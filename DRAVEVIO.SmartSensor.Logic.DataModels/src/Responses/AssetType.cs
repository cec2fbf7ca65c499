/*
 * Pairs an AssetTypeId enum value with its name.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using Enums;

    public class AssetType
    {
        public AssetTypeId AssetTypeID { get; set; }

        public string AssetTypeName { get; set; }
    }
}
