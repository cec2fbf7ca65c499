/*
 * Callback contract for reading the stored record count. The count arrives through
 * OnMeasurementsNumberRead, and failures arrive as EcmError.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners
{
    public interface IReadMeasurementsNumberListener : IEcmDriveProcessorListener, Core.Connection.IDeviceCommandListener<EcmError>
    {
        void OnMeasurementsNumberRead(int recordsCount);
    }
}
