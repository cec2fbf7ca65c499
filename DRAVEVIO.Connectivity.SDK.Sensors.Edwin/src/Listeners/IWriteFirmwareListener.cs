/*
 * Reports firmware write progress as current and total counts, completion of the update, and
 * errors as EdwinError.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IWriteFirmwareListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnFirmwareProgress(int current, int total);
        void OnFirmwareUpdateComplete();
    }
}
