using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common
{
    /// <summary>
    /// Base listener of every EcmDrive command; errors arrive as <see cref="EcmError"/>.
    /// </summary>
    public interface IEcmDriveProcessorListener : IDeviceCommandListener<EcmError>
    {
    }
}
