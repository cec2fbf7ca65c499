/*
 * Callback raised with the decoded nameplate after a nameplate read.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    public interface IReadNameplateListener : ICoMoPumpProcessorListener
    {
        void OnNameplateRead(CoMoPumpNameplate nameplate);
    }
}
