namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Body of the older one-time-password grant (IAuthApi in Network.Apis). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class LoginWithOtp
    {
    }
}
