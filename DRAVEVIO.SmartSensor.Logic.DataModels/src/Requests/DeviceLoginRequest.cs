/*
 * Login credentials, sent together with the id of the device in use.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class DeviceLoginRequest
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string DeviceUid { get; set; }
    }
}
