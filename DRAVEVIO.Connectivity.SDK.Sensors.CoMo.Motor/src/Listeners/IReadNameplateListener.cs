/*
 * Callback for a nameplate read, which hands the listener the motor nameplate.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    public interface IReadNameplateListener : ICoMoMotorProcessorListener
    {
        void OnNameplateRead(CoMoMotorNameplate nameplate);
    }
}
