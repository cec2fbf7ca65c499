/*
 * Callback contract for a UID read: processor and command-error listening plus a hook receiving
 * the UID string.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IReadUidListener : ISmartSensorProcessorListener, 
        IDeviceCommandListener<CommandError>
    {
        void OnUidRead(string uid);
    }
}
