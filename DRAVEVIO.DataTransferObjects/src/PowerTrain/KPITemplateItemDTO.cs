/*
 * One KPI template item: an asset type, an instance number and a measurement type identifier
 * string.
 */
using DRAVEVIO.DataTransferObjects.AssetType;

namespace DRAVEVIO.DataTransferObjects.PowerTrain
{
    public class KPITemplateItemDTO : BaseDTO
    {
        public AssetTypeExtendedDTO assetType { get; set; }
        public int instanceNr { get; set; }
        public string measurementTypeIdentifier { get; set; }
    }
}
