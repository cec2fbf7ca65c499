namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
    using Xamarin.Forms;

    /// <summary>
    /// Formats device and app details from the platform device parameters service.
    /// </summary>
    public static class DeviceParameterUtils
    {
        private static readonly IDeviceParameters _deviceParameters = DependencyService.Get<IDeviceParameters>();
        private static readonly ILocalStorage _localStorage = DependencyService.Get<ILocalStorage>();

        public static string GetOsVersion()
        {
            return string.Format("{0} {1}", _deviceParameters.GetOsType(), _deviceParameters.GetOsVersion());
        }

        public static string GetAppVersion()
        {
            return string.Format("{0} ({1})", _deviceParameters.GetAppVersionName(), _deviceParameters.GetAppVersionCode());
        }

        public static string GetPhoneType()
        {
            return string.Format("{0} {1}", _deviceParameters.GetManufacturer(), _deviceParameters.GetModel());
        }

        /// <summary>
        /// The UID is read from local storage first and stored on first use, so later calls return
        /// the stored value even if the platform value changes.
        /// </summary>
        public static string GetDeviceUid()
        {
            string result = _localStorage.GetData<string>("DeviceUid");
            if (result == null)
            {
                result = _deviceParameters.GetUid();
                _localStorage.PutData("DeviceUid", result);
            }
            return result;
        }

        /// <summary>
        /// Returns the type of the operating system.
        /// </summary>
        /// <returns>Type of the operating system</returns>
        public static string GetOsType()
        {
            return _deviceParameters.GetOsType();
        }
		
		/// <summary>
		/// Returns the name of the application version.
		/// </summary>
		/// <returns>The application version name.</returns>
		public static string GetAppVersionName()
		{
			return _deviceParameters.GetAppVersionName();
		}

		/// <summary>
		/// Returns name of the application store.
		/// </summary>
		/// <returns>The application store name.</returns>
		public static string GetAppStoreName()
		{
			return _deviceParameters.GetAppStoreName();
		}
    }
}
