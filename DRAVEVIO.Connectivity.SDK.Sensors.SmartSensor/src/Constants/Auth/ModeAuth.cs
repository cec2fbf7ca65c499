/*
 * Byte codes for the authentication mode: default, password-locked or AID-locked.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Auth
{
    internal class ModeAuth
    {
        internal const byte Default = 0x1;
        internal const byte PasswordLocked = 0x2;
        internal const byte AidLocked = 0x3;
    }
}
