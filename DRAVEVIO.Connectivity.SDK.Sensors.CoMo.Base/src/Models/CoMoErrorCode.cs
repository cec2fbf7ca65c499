/*
 * Named error codes with explicit fixed values; NoError is zero, the enum's default value.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public enum CoMoErrorCode
    {
        NoError = 0x00,
        NotPermitted = 0x01,
        NotAuthenticated = 0x0D,
        Busy = 0x10,
        NoDevice = 0x13,
        Invalid = 0x16,
        NoTrendData = 0x3D,
        Corrupted = 0x50
    }
}
