using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>Reset password command listener.</para>
    ///     <para>When this command is sent the sensor will go in a failsafe mode.</para>
    /// </summary>
    public interface IAuthenticateResetListener : IAuthenticateListener
    {
        /// <summary>
        ///     <para>This method is called with the processed response to the reset password command.</para>
        ///     <para>This method will be called only when the reset succeed.</para>
        ///     <para>
        ///         Reset means that the sensor goes into failsafe mode. In failsafe mode, the sensor will lock communications
        ///         completly.
        ///     </para>
        ///     <para>This state will last until the next battery change or upload of new firmware to SmartSensor.</para>
        /// </summary>
        void OnAuthenticateResetSuccess();
    }
}
