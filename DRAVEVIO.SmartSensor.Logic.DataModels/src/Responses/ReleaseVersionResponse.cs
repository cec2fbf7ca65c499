namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    /// <summary>
    /// Answer of the older version history endpoint (IVersionApi). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class ReleaseVersionResponse
    {
    }
}
