/*
 * Listener for CoMoCommands.ChangeOperatingMode, whose input is a CoMoOperatingMode;
 * OnOperatingModeChanged signals success and carries no data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IChangeOperatingModeListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnOperatingModeChanged();
    }
}
