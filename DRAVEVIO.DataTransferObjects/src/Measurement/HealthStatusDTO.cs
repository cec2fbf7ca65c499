/*
 * Pairs an asset health status enum value with a color string.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class HealthStatusDTO
    {
        public AssetHealthStatus healthCode { get; set; }
        public string healthColor { get; set; }
    }
}
