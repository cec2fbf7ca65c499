/*
 * Callback contract for a time write, pairing processor and command-error listeners with a
 * data-less success hook.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IWriteTimeListener : ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnTimeWriteSuccess();
    }
}
