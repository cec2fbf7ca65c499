using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    /// <summary>
    /// Callbacks for reading device firmware
    /// </summary>
    public interface IReadFirmwareListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        /// <summary>
        /// This callback is invoked when the firmware has been read
        /// </summary>
        /// <param name="firmwareVersion">The firmware version</param>
        void OnFirmwareRead(string firmwareVersion);
    }
}
