namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System.ComponentModel;

    /// <summary>
    /// active subscription information for the sensor
    /// </summary>
    public class SensorActiveSubscriptionResponseDTO : SensorSubscriptionDetailsResponseDTO
    {
        /// <summary>
        /// subscription code
        /// </summary>
        [Description("Subscription Code")]
        public string activationCode { get; set; }
    }
}
