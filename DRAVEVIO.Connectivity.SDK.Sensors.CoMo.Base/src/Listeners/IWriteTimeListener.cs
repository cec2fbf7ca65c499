using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    /// <summary>
    /// Callbacks for writing time
    /// </summary>
    public interface IWriteTimeListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        /// <summary>
        /// This callback is invoked when the time has been written successfully
        /// </summary>
        void OnTimeWriteSuccess();
    }
}
