/*
 * Callback contract for a firmware write, with hooks for transfer progress and for the verifying,
 * updating and completion stages.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IWriteFirmwareListener : ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// Progress as current of total.
        /// </summary>
        void OnFirmwareProgress(int current, int total);

        void OnFirmwareVerifing();

        void OnFirmwareUpdating();

        void OnFirmwareUpdateComplete();
    }
}
