using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    /// <summary>
    /// Callbacks for writing Sensor Configuration
    /// </summary>
    public interface IWriteConfigListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        /// <summary>
        /// Invoked when data was written successfully
        /// </summary>
        void OnConfigWrite();
    }
}
