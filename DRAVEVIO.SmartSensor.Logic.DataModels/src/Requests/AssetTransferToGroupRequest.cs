/*
 * Request body naming the asset group, by id, that an asset moves to; the constructor sets it.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class AssetTransferToGroupRequest
    {
        public AssetTransferToGroupRequest(int assetGroupID)
        {
            AssetGroupID = assetGroupID;
        }

        public int AssetGroupID { get; set; }
    }
}
