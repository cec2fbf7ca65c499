namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Body of the older asset package update (IAssetApi in Network.Apis). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class AssetPackageUpdate
    {
    }
}
