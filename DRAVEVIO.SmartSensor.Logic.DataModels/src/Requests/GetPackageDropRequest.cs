namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Body of the older package-drop request (IAssetApi in Network.Apis). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class GetPackageDropRequest
    {
    }
}
