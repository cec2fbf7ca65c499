namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    /// <summary>
    /// Answer to the older password reset request (IForgotPasswordApi). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class ForgotPasswordRequestResponse
    {
    }
}
