/*
 * Listener for the MAC read command: OnMacRead receives the MAC as a string, alongside the
 * inherited CommandError command-listener contract.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IReadMacListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        void OnMacRead(string mac);
    }
}
