using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    /// <summary>
    /// Callbacks for reading battery state
    /// </summary>
    public interface IReadBatteryListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        /// <summary>
        /// Invoked when battery value has been read
        /// </summary>
        /// <param name="batteryVoltage">The battery voltage</param>
        void OnBatteryRead(float batteryVoltage);
    }
}
