/*
 * Deletion reasons numbered 1 to 5; the default value 0 names no member.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum DeletetionReason
    {
        BrokenAsset = 1,
        Maintenance = 2,
        SensorChange = 3,
        Other = 4,
        AssetUpgrade = 5
    }
}
