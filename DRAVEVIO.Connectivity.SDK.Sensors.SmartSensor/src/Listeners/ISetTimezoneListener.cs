/*
 * Callback contract for a timezone set; the added hook carries no data, only completion.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface ISetTimezoneListener : ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnTimezoneSet();
    }
}
