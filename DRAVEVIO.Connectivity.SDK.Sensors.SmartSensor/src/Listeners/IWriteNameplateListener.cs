/*
 * Callback contract for a nameplate write; the success hook carries no data, beside processor and
 * command-error callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IWriteNameplateListener : ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnNameplateWriteSuccess();
    }
}
