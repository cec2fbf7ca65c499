/*
 * Firmware clear options, explicitly numbered 1 to 5; no member has the value 0.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum FirmwarePropertyType
    {
        ClearTrendData = 1,
        ClearCumulativeData = 2,
        ClearTagConfig = 3,
        ClearNameplateData = 4,
        ClearFlash = 5
    }
}
