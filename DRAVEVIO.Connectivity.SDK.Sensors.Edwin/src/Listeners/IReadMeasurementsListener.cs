using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    /// <summary>
    /// Besides measurements, this listener also receives trend progress, self-test and
    /// fault-detection callbacks raised during the same flow.
    /// </summary>
    public interface IReadMeasurementsListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>,
        IFlowEventListener<EdwinMeasurementResponse>
    {
        /// <summary>
        /// Called when a progress has occurred for Trend data.
        /// </summary>
        void OnTrendProgress(EdwinTrend measurement, int count);
        
        /// <summary>
        /// Called when self test ends.
        /// </summary>
        void OnSelfTestComplete(EdwinSelfTestData data);
        
        /// <summary>
        /// Called when on demand trend read success
        /// </summary>
        void OnReadTrendOnDemandComplete(bool isSuccess);
        
        /// <summary>
        /// Called when fault detection settings are sent to the device.
        /// </summary>
        void OnFaultDetectionConfigured();
    }
}
