namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Body of the older password reset request (IForgotPasswordApi). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class ForgetPasswordRequest
    {
    }
}
