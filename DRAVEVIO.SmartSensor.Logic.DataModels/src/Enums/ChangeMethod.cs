/*
 * Kinds of change operation; Add is 0, so an unset value reads as Add.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum ChangeMethod
    {
        Add = 0,
        Update = 1,
        Delete = 2,
        Get = 3
    }
}
