namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Body of the older user setting calls (IUserSettingApi). Nothing reads or writes its
    /// members, so it declares none.
    /// </summary>
    public class UserSettingRequest
    {
    }
}
