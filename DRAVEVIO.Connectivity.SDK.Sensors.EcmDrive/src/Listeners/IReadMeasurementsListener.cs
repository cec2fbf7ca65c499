/*
 * Callback contract for reading measurements. Besides ECM errors, it receives flow events typed by
 * the measurements response, and OnMeasurementsRead delivers the read records.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners
{
    public interface IReadMeasurementsListener : IEcmDriveProcessorListener, Core.Connection.IDeviceCommandListener<EcmError>, Core.Connection.Command.IFlowEventListener<EcmDriveMeasurementsResponse>
    {
        void OnMeasurementsRead(IEnumerable<EcmDriveRecord> records);
    }
}
