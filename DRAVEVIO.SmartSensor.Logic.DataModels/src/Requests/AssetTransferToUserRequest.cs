/*
 * Request body naming the user an asset is transferred to; the constructor sets it.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class AssetTransferToUserRequest
    {
        public AssetTransferToUserRequest(string userName)
        {
            UserName = userName;
        }

        public string UserName { get; set; }
    }
}
