namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Body that trades a refresh token for a new access token for this device.
    /// </summary>
    public class TokenRefresh
    {
        /// <summary>
        /// Gets or sets Refresh token which allows you to generate new AccessToken after previous one is expired
        /// </summary>
        public string RefreshToken { get; set; }

        /// <summary>
        /// Gets or sets Device UID    
        /// </summary>
        public string DeviceUid { get; set; }
    }
}
