/*
 * Kinds of user registration; Undefined at 0 is the default value.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum UserRegistrationType
    {
        Undefined = 0,

        SelfRegisteredUser = 1,

        ManagedExternalUser = 2
    }
}
