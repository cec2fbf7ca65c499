using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>Base listener of every Smart Sensor command; errors arrive as <see cref="CommandError"/>.</para>
    /// </summary>
    public interface ISmartSensorProcessorListener : IDeviceCommandListener<CommandError>
    {
    }
}
