using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>SmartSensor device authenticate listener.</para>
    /// </summary>
    public interface IAuthenticateListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        ///     <para>This method is called with the processed response of the generate AID command.</para>
        ///     <para>Result value parameter is the generated AID value.</para>
        /// </summary>
        void OnAidGenerated(string aid);
    }
}
