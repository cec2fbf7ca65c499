using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>Listener for read battery command.</para>
    /// </summary>
    public interface IReadBatteryListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        ///     <para>This method is called with the processed response of the read battery command.</para>
        /// </summary>
        /// <param name="batteryVoltage">Value representing the read battery voltage.</param>
        void OnBatteryRead(float batteryVoltage);
    }
}
