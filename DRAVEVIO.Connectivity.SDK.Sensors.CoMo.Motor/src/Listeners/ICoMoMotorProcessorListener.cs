using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    /// <summary>
    /// Base listener of the CoMo motor's own commands.
    /// </summary>
    public interface ICoMoMotorProcessorListener : ICoMoProcessorListener
    {
    }
}
