using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    /// <summary>
    /// Base listener of every Edwin command; errors arrive as <see cref="EdwinError"/>.
    /// </summary>
    public interface IEdwinProcessorListener : IDeviceCommandListener<EdwinError>
    {
    }
}
