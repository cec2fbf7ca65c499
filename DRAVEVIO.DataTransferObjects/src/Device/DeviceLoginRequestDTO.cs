namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// A user's sign-in from one phone.
    /// </summary>
    public class DeviceLoginRequestDTO : BaseDTO
    {
        public string username { get; set; }

        public string password { get; set; }

        public string deviceUID { get; set; }
    }
}
