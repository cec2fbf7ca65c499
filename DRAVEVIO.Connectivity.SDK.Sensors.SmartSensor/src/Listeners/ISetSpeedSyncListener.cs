/*
 * Callback contract for speed sync setup; the added hook signals that start sync completed,
 * carrying no data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface ISetSpeedSyncListener : ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnSetStartSyncComplete();
    }
}
