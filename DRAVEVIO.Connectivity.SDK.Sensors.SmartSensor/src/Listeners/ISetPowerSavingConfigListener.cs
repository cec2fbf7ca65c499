/*
 * Callback contract for setting power-saving configuration; its one added hook reports a
 * successful time-interval set without data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface ISetPowerSavingConfigListener : ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnTimeIntervalSetSuccess();
    }
}
