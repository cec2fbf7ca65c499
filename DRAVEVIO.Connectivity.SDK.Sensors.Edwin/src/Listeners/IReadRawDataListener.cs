using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    /// <summary>
    /// Progress reports current against total before the single OnRawDataEnd call delivers the
    /// whole buffer.
    /// </summary>
    public interface IReadRawDataListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        /// <summary>
        /// Called when RawData reading has ended.
        /// </summary>
        void OnRawDataEnd(byte[] data);
        
        /// <summary>
        /// Called when a progress has occurred for RawData.
        /// </summary>
        void OnRawDataProgress(int current, int total);
    }
}
