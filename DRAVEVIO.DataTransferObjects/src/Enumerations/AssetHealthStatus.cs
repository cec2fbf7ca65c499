/*
 * Asset health levels, numbered by position from Undefined at 0 to Critical at 3.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum AssetHealthStatus
    {
        Undefined,
        Healthy,
        Weak,
        Critical
    }
}
