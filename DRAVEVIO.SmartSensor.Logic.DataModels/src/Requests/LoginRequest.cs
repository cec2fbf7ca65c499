namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Body of the older login (IDravevioApi). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class LoginRequest
    {
    }
}
