using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>Damage Report command listener.</para>
    /// </summary>
    public interface IDamageReportListener : ISmartSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        ///     <para>This method is called with the processed response of the damage report command.</para>
        ///     <para>This method is called if the sensor reports a damage.</para>
        /// </summary>
        void OnDamage(SmartSensorDamageReport report);

        /// <summary>
        ///     <para>This method is called if the sensor reports no damage.</para>
        ///     <para>
        ///         This method can be called before a damage has been registered, it is recommended to run the test again if
        ///         this method is called.
        ///     </para>
        /// </summary>
        void OnNoDamage();
    }
}
