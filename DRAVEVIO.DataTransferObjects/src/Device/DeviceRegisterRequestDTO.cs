namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// A phone the app runs on, as it registers with the service.
    /// </summary>
    public class DeviceRegisterRequestDTO : BaseDTO
    {
        public string deviceUID { get; set; }

        public string manufacturer { get; set; }

        public string model { get; set; }

        public string osType { get; set; }

        public string osVersion { get; set; }

        public string appVersion { get; set; }
    }
}
