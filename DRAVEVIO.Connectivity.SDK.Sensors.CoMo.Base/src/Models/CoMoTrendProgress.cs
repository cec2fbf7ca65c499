/*
 * Trend-reading progress as Current out of Total, settable only within this assembly.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoTrendProgress
    {
        public int Current { get; internal set; }
        public int Total { get; internal set; }
    }
}
