using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>Factory reset command listener.</para>
    /// </summary>
    public interface IFactoryResetListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        ///     <para>This method is called with the processed response of the factory reset command.</para>
        /// </summary>
        void OnFactoryResetSuccess();
    }
}
