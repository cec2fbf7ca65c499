/*
 * Callback contract for writing calibrated data; the success hook hands back a
 * SmartSensorCalibratedData, alongside processor and command-error callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IWriteCalibratedDataListener : ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnCalibratedDataWriteSuccess(SmartSensorCalibratedData calibratedData);
    }
}
