/*
 * Callback contract for the ReadNameplate command. OnNameplateRead delivers the nameplate, and
 * failures arrive as EcmError.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners
{
    public interface IReadNameplateListener : IEcmDriveProcessorListener, Core.Connection.IDeviceCommandListener<EcmError>
    {
        void OnNameplateRead(EcmDriveNameplate nameplate);
    }
}
