/*
 * Firmware clear operations numbered 1 to 5; the default value 0 matches none of them.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum FirmwarePropertyType
    {
        ClearTrendData = 1,
        ClearCumulativeData = 2,
        ClearTagConfig = 3,
        ClearNameplateData = 4,
        ClearFlashData = 5,
    }
}
