namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Device and app details sent when this device is registered.
    /// </summary>
    public class DeviceRegisterRequest
    {
        /// <summary>
        /// Gets or sets Device UID
        /// </summary>
        public string DeviceUid { get; set; }

        /// <summary>
        /// Gets or sets device manufacturer
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets device model
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets OS Type 
        /// </summary>
        public string OsType { get; set; }

        /// <summary>
        /// Gets or sets Os Version
        /// </summary>
        public string OsVersion { get; set; }

        /// <summary>
        /// Gets or sets Application version
        /// </summary>
        public string AppVersion { get; set; }
    }
}
