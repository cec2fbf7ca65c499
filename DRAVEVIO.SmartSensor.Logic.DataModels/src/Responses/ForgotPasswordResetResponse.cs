namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    /// <summary>
    /// Answer to the older password reset and its token check (IForgotPasswordApi, IAuthApi in Network.Apis). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class ForgotPasswordResetResponse
    {
    }
}
