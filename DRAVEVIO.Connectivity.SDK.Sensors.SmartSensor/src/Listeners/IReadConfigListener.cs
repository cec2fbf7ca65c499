using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>Read config command listener.</para>
    /// </summary>
    public interface IReadConfigListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        ///     <para>This method is called with the processed response of the read config command.</para>
        /// </summary>
        void OnConfigRead(SmartSensorTagConfig config);
    }
}
