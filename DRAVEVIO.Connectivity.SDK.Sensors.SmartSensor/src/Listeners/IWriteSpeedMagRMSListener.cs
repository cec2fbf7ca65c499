/*
 * Callback contract for a SpeedMagRMS write; its completion hook takes a success flag, so an
 * unsuccessful write also arrives there.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    public interface IWriteSpeedMagRMSListener : ISmartSensorProcessorListener,
        IDeviceCommandListener<CommandError>
    {
        void OnSpeedMagRMSWriteComplete(bool success);
    }
}
