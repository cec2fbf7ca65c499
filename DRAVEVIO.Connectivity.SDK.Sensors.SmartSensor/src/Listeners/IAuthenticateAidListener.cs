using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners
{
    /// <summary>
    ///     <para>Generate AID command listener.</para>
    /// </summary>
    public interface IAuthenticateAidListener: IAuthenticateListener
    {
        /// <summary>
        ///     <para>This method is called with the processed response to the verify AID command.</para>
        ///     <para>This method will be called only when the authentication succeed.</para>
        /// </summary>
        void OnAuthenticateAidSuccess();
    }
}
