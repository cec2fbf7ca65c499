using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    /// <summary>
    /// Base listener of every CoMo command; errors arrive as <see cref="CoMoError"/>.
    /// </summary>
    public interface ICoMoProcessorListener : IDeviceCommandListener<CoMoError>
    {
    }
}
