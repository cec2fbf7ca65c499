/*
 * Callback contract for a config write, combining processor and command-error listeners with a
 * data-less completion hook.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IWriteConfigListener : ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnConfigWrite();
    }
}
