/*
 * Callback raised once every nameplate packet has been written.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    public interface IWriteNameplateListener : ICoMoPumpProcessorListener
    {
        void OnNameplateWriteSuccess();
    }
}
