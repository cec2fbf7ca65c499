using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.EventArgs
{
    /// <summary>
    /// Sensor categories, as AddAssetViewModel compares them with an asset's SensorRange. An
    /// asset's range comes only from the signal strength, so no asset is ever in the HANA range.
    /// </summary>
    public static class SensorCategory
    {
        public const SensorRange HANA = (SensorRange)(-1);
    }
}
