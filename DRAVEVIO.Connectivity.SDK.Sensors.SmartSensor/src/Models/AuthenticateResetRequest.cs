/*
 * Holds an old and a new password, each stored as a 16-bit signed value.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// Authenticate Reset Request.
    /// </summary>
    public class AuthenticateResetRequest
    {
        public short OldPassword { get; set; }
        public short NewPassword { get; set; }
    }
}
