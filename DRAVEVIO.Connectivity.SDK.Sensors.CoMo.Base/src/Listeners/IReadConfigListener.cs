using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    /// <summary>
    /// Callbacks for reading Sensor Configuration
    /// </summary>
    public interface IReadConfigListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        /// <summary>
        /// This callback is invoked when a configuration was read
        /// </summary>
        /// <param name="config">The configuration</param>
        void OnConfigRead(CoMoTagConfig config);
    }
}
