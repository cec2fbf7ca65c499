/*
 * Pairs an asset type id with a picture type as two settable properties.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class AssetPictureParameter
    {
        public AssetTypeId AssetTypeId { get; set; }
        public AssetPictureType AssetPictureType { get; set; }
    }
}
