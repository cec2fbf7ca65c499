/*
 * Callback contract for the WriteTime command. OnTimeWrite takes no arguments, and failures arrive
 * as EcmError.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners
{
    public interface IWriteTimeListener : IEcmDriveProcessorListener, Core.Connection.IDeviceCommandListener<EcmError>
    {
        void OnTimeWrite();
    }
}
