/*
 * Pump-specific size constants; TrendDataSize is the number of bytes in one trend record.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants
{
    internal class PumpSensorParameters : SensorParameters
    {
        internal const int NameplateSize = 61;
        internal const int TrendDataSize = 54;
        internal const int NameplatePumpModelSize = 20;
    }
}
