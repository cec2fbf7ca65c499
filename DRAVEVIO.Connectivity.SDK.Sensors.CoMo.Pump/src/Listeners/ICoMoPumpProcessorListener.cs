using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    /// <summary>
    /// Base listener of the CoMo pump's own commands.
    /// </summary>
    public interface ICoMoPumpProcessorListener : ICoMoProcessorListener
    {
    }
}
