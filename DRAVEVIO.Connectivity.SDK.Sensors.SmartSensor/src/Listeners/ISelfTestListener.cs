/*
 * Callback contract for a self-test: processor and command-error listening plus a hook receiving
 * the SmartSensorSelfTest result.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface ISelfTestListener : ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnSelfTestComplete(SmartSensorSelfTest result);
    }
}
