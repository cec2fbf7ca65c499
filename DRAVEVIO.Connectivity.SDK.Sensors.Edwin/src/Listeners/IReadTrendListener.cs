using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    /// <summary>
    /// OnTrendProgress may fire many times; OnTrendEnd delivers the full list once.
    /// </summary>
    public interface IReadTrendListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        /// <summary>
        /// Called when a progress has occurred for Trend data.
        /// </summary>
        void OnTrendProgress(EdwinTrend trend, int count);
        
        /// <summary>
        /// Called when Trend data reading has ended.
        /// </summary>
        void OnTrendEnd(List<EdwinTrend> trends);
    }
}
