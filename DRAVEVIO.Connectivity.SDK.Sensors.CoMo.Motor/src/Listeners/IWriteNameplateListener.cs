/*
 * Callback signalling that a nameplate write succeeded; it carries no data.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IWriteNameplateListener : ICoMoMotorProcessorListener
    {
        void OnNameplateWriteSuccess();
    }
}
