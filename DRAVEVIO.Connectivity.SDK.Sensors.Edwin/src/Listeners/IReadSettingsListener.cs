/*
 * Receives EdwinSettings from ReadSettings and errors as EdwinError; it takes no flow events.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadSettingsListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnSettingsRead(EdwinSettings settings);
    }
}
