using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>Verify password command listener.</para>
    /// </summary>
    public interface IAuthenticatePinListener : IAuthenticateListener
    {
        /// <summary>
        ///     <para>This method is called with the processed response to the verify password command.</para>
        ///     <para>
        ///         This method will be called only when the authentication succeed if the authentication fails an error will
        ///         be thrown.
        ///     </para>
        /// </summary>
        void OnAuthenticatePinSuccess();
    }
}
